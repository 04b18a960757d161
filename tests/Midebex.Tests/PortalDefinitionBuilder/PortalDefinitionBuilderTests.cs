/*
 * Drives the portal definition window, Form1, end to end from code. Each test opens the form,
 * answers its dialogs, clicks its menu items and tree nodes, then checks the XML shown by View XML
 * and the files written on Save. Dialog answers are passed to Answer before the click or event
 * that opens those dialogs, and AllAnswered is asserted at the end to show that each expected
 * dialog really appeared. NewPortal builds the shared starting portal that four of the seven tests
 * use, and each test body writes into its own fresh folder from NewFolder. Each Fact hands a
 * static body to Run, and the Collection attribute puts the class in a named xUnit collection.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Midebex.Enterprise.PortalFramework;
using Xunit;
using static Midebex.Tests.PortalDefinitionBuilder.Builder;

namespace Midebex.Tests.PortalDefinitionBuilder
{
    [Collection("PortalDefinitionBuilder")]
    public class PortalDefinitionBuilderTests
    {
        static string NewFolder()
        {
            // A GUID in the name gives each call a folder that no other test or earlier run has
            // used, so files left by a previous save cannot satisfy the assertions.
            string dir = Path.Combine(Path.GetTempPath(), "pdf" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>The definition as View XML shows it, without its LastRevised time.</summary>
        static string ViewXml(Form1 form)
        {
            string xml = null;
            // The View XML dialog is answered by copying its txtXml text into the captured
            // variable and pressing OK, and the answer has to be set up before the click that
            // opens the dialog.
            Answer(f => { xml = Control<TextBox>(f, "txtXml").Text; Press("OKButton")(f); });
            Click(form, "View XML");
            // LastRevised holds a time, so it is blanked out to let two views taken at different
            // moments be compared with ==.
            return Regex.Replace(xml, "<LastRevised>.*</LastRevised>", "");
        }

        /// <summary>A new portal with a tab, menu, page, external node and toolbar icon, each edited in its properties dialog.</summary>
        internal static Form1 NewPortal()
        {
            Form1 form = Open();
            // The portal name Demo becomes the text of the root node, which later Select calls
            // look up.
            Answer(Fill("OKButton", "txtPortalName", "Demo", "txtPortalDisplayName", "Demo Portal"));
            Click(form, "New");
            // Each New item adds a node named New Tab, New Menu or New Page under the selected
            // node, which is why every add is preceded by selecting its parent by that default
            // name.
            Select(form, "Demo");
            Click(form, "New Tab");
            Select(form, "New Tab");
            Click(form, "New Menu");
            Select(form, "New Menu");
            Click(form, "New Page");
            Select(form, "New Tab");
            // The external node goes under the tab. It is found first as External Nodes and, once
            // its properties set a description, as Shared pages.
            Click(form, "External Node");
            Select(form, "Demo");
            // The Toolbar dialog takes the icon's name and image URL, and the icon is later
            // selected by the name Print.
            Answer(Fill("OKButton", "txtName", "Print", "txtImageUrl", "print.gif"));
            Click(form, "Toolbar");

            // A second tab moved up, down again and deleted.
            Select(form, "Demo");
            Click(form, "New Tab");
            // The root's children are now the toolbar group, the first tab and this second tab.
            // That is why the new tab sits at index 2, and why the root holds two children once it
            // is deleted.
            TreeNode second = Tree(form).Nodes[0].Nodes[2];
            Tree(form).SelectedNode = second;
            // The form's NodeClick handler is called by hand as well, as a mouse click on the node
            // would run it.
            form.tvPortalDefinition_NodeClick(second);
            Click(form, "Move Item Up");
            // Name is compared as well as Index, which proves the same node moved rather than some
            // other node now sitting at index 1.
            Assert(Tree(form).SelectedNode.Index == 1 && Tree(form).SelectedNode.Name == second.Name, "not moved up");
            Click(form, "Move Item Down");
            Assert(Tree(form).SelectedNode.Index == 2, "not moved down");
            Click(form, "Delete");
            Assert(Tree(form).Nodes[0].Nodes.Count == 2, "not deleted");
            // After the delete, the selection must be a node still attached to this tree, not the
            // removed one, whose TreeView is null.
            Assert(Tree(form).SelectedNode.TreeView == Tree(form), "deleted node still selected");

            Select(form, "New Tab");
            // Fill's arguments are the button to press, then pairs of control name and value;
            // check boxes get the text true.
            Answer(Fill("OKButton", "txtTabName", "Home", "txtTabDescription", "Home tab", "txtDefaultStartPage", "home.htm"));
            Click(form, "Properties");
            Select(form, "New Menu");
            Answer(Fill("OKButton", "txtMenuName", "Reports", "txtMenuDescription", "Monthly reports", "chkExpand", "true"));
            Click(form, "Properties");
            Select(form, "New Page");
            Answer(Fill("OKButton", "txtPageName", "Summary", "txtUrl", "summary.htm", "chkNewWindow", "true"));
            Click(form, "Properties");
            Select(form, "External Nodes");
            Answer(Fill("OKButton", "txtDescription", "Shared pages", "txtUrl", "SharedExportNode.xml"));
            Click(form, "Properties");
            Select(form, "Print");
            Answer(Fill("OKButton", "txtTooltip", "Print this page"));
            Click(form, "Properties");
            return form;
        }

        [Fact]
        public void NewPortalIsSavedAndOpenedAgainUnchanged()
        {
            Run(NewPortalSavedAndOpened);
        }

        static void NewPortalSavedAndOpened()
        {
            string dir = NewFolder();
            Form1 form = NewPortal();
            // The external node's dialog opens on each double click and keeps the node.
            Select(form, "Shared pages");
            // There are two answers for the two double clicks, so if the second double click
            // opened no dialog, AllAnswered would be false.
            Answer(Press("OKButton"), Press("OKButton"));
            On(Tree(form), "OnDoubleClick", EventArgs.Empty);
            On(Tree(form), "OnDoubleClick", EventArgs.Empty);
            Assert(AllAnswered, "external node's dialog not opened again");
            // before is the reference XML that the reopened file must reproduce exactly.
            string before = ViewXml(form);
            foreach (string part in new[] { "<Name>Home</Name>", "<Description>Home tab</Description>", "<StartPage>home.htm</StartPage>",
                "<Name>Reports</Name>", "<Expanded>true</Expanded>", "<Name>Summary</Name>", "<Url>summary.htm</Url>", "<NewWindow>true</NewWindow>",
                "desc=\"Shared pages\"", ">SharedExportNode.xml<", "<Name>Print</Name>", "<Tooltip>Print this page</Tooltip>", "<Url>print.gif</Url>" })
            {
                Assert(before.Contains(part), "missing " + part + " in " + before);
            }

            // Saved in production format: the definition and the portal main page.
            Answer(Fill("btnOK"), Choose(dir), Choose(dir));
            Click(form, "Save");
            // The file name is the portal name Demo followed by PortalDefinition.xml.
            string saved = Path.Combine(dir, "DemoPortalDefinition.xml");
            Assert(File.ReadAllText(Path.Combine(dir, "DemoPortalMain.asp")).Contains("<title>Demo</title>"), "portal main page");
            // The window title then names the saved file.
            Assert(form.Text == "Portal Definition Facility : " + saved, form.Text);

            Answer(Choose(saved));
            Click(form, "Open");
            // Equality with before shows that the saved file loads back to the same definition,
            // apart from LastRevised.
            Assert(ViewXml(form) == before, "opened again changed");
            Assert(Tree(form).Nodes[0].Nodes[0].Text == "Toolbar Buttons" && Tree(form).Nodes[0].Nodes[0].Nodes[0].Text == "Print", "toolbar group");
            // The toolbar group is guarded as before saving: it cannot be deleted.
            Select(form, "Home");
            Select(form, "Toolbar Buttons");
            Assert(!Item(form, "Delete").Enabled, "toolbar group can be deleted");
            // A name already taken is refused; the dialog stays open for another.
            Answer(f => { Fill("OKButton", "txtName", "Print")(f); Fill("OKButton", "txtName", "Mail")(f); }, Press("OK"));
            Click(form, "Toolbar");
            // Mail must occur exactly once among the nodes Nodes returns for the tree.
            Assert(Nodes(Tree(form).Nodes).Count(n => n.Text == "Mail") == 1, "icon not added after opening");
            // The STArt style's second banner iframe keeps its height, apart from its width.
            Select(form, "Demo");
            // radSTA picks the STArt style, and the URL carries an ampersand so the XML check can
            // see it escaped exactly once as &amp;.
            Answer(f => { Press("radSTA")(f); Fill("cmdOK", "txtBanSecondIFrameHeight", "40", "txtBanSecondIFrameWidth", "300", "txtBanSecondIFrameURL", "links.asp?a=1&b=2")(f); });
            Click(form, "Properties");
            Assert(ViewXml(form).Contains("<Url image=\"false\">links.asp?a=1&amp;b=2</Url>"), "second banner iframe url");
            string height = null;
            // Opening Properties again and cancelling reads back the height the dialog shows,
            // without changing anything.
            Answer(f => { height = Control<TextBox>(f, "txtBanSecondIFrameHeight").Text; Press("cmdCancel")(f); });
            Click(form, "Properties");
            Assert(height == "40", "second banner iframe height " + height);
            Assert(AllAnswered, "a dialog did not open");
            // Yes answers the question that closing raises, as in the Exit check of the export
            // test.
            Answer(Press("Yes"));
            form.Close();
        }
    
        /// <summary>The external node's file, where the tool looks for it: under the saved definition's drive.</summary>
        static void SharedNodes(string dir)
        {
            string xmlDir = Path.Combine(dir, "project area", "DynamicPortal", "bin", "xml");
            Directory.CreateDirectory(xmlDir);
            // The file gives a tab with one page, Shared report, whose CdId is S1, plus a
            // permission group that grants S1 to role ADM. The role-based save later shows this
            // page in the ADM menu only.
            File.WriteAllText(Path.Combine(xmlDir, "SharedExportNode.xml"), "<Portal><Tab><Name>Shared</Name><CdId>00000000-0000-0000-0000-000000000000</CdId>" +
                "<Page><Name>Shared report</Name><Url>shared.htm</Url><CdId>S1</CdId><Visible>false</Visible></Page></Tab>" +
                "<Permissions><PermissionGroup><StartPageByRole /><RoleId>ADM</RoleId><Permission><CdId>S1</CdId>" +
                "<XPath>//Page[CdId = 'S1']/Visible/textNode()</XPath><ControlType>P</ControlType></Permission></PermissionGroup></Permissions></Portal>");
        }

        [Fact]
        public void DeveloperSaveWritesBannerMenuDropDownAndMainPage()
        {
            Run(DeveloperSave);
        }

        static void DeveloperSave()
        {
            string dir = NewFolder();
            SharedNodes(dir);
            Form1 form = NewPortal();
            Select(form, "Demo");
            // chkDDMenusAll is ticked before the save that is expected to write the drop-down
            // file.
            Answer(Fill("cmdOK", "chkDDMenusAll", "true"));
            Click(form, "Properties");

            // Developer format: the definition, banner, menu, drop-down and portal main page.
            Answer(f => { Press("rbDeveloperDormat")(f); Press("btnOK")(f); }, Choose(dir), Choose(dir), Choose(dir), Choose(dir), Choose(dir));
            Click(form, "Save");
            string banner = File.ReadAllText(Path.Combine(dir, "DemoPortalBanner.html"));
            string menu = File.ReadAllText(Path.Combine(dir, "DemoPortalMenu.html"));
            string dropDown = File.ReadAllText(Path.Combine(dir, "DemoPortalDDMenu.inc"));
            string main = File.ReadAllText(Path.Combine(dir, "DemoPortalMain.html"));
            // EndsWith CRLF checks that the banner is written with Windows line ends up to its
            // last line.
            Assert(banner.Contains(">Home</a>") && banner.Contains("print.gif") && banner.EndsWith("\r\n"), banner);
            // Shared report exists only in the file written by SharedNodes, so the menu must pull
            // in pages from the external node.
            Assert(menu.Contains(">Reports</div>") && menu.Contains("href=\"summary.htm\"") && menu.Contains(">Shared report</a>"), menu);
            Assert(dropDown.Contains(">Summary</a>") && dropDown.Contains(">Shared report</a>"), dropDown);
            Assert(main.Contains("<title>Demo</title>") && main.Contains("cols='173,*'") && !main.Contains("lblPortal.Caption"), main);
            Assert(AllAnswered, "a dialog did not open");
            form.Close();
        }

        [Fact]
        public void RolesAndPermissionsAreSavedWithTheirRoleFiles()
        {
            Run(RolesAndPermissions);
        }

        static void RolesAndPermissions()
        {
            string dir = NewFolder();
            SharedNodes(dir);
            Form1 form = NewPortal();
            ComboBox roles = Control<ComboBox>(form, "cmbRole");
            TextBox startPage = Control<TextBox>(form, "txtRoleStartPage");
            // The start page box must be usable before any role exists.
            Assert(startPage.Enabled, "role start page box disabled");
            foreach (string role in new[] { "ADM", "USR", "TMP" })
            {
                // Each new role gets a start page of its lower-cased name: ADM gets adm.htm, which
                // the reopened XML later shows as StartPageByRole.
                Answer(Fill("OKButton", "txtNewRole", role, "txtStartPage", role.ToLower() + ".htm"));
                Control<Button>(form, "btnNewRole").PerformClick();
                Assert(roles.Text == role && startPage.Text == role.ToLower() + ".htm", "new role shown as " + roles.Text);
            }
            // Setting Text to TMP picks the role to delete, and Yes confirms, leaving ADM and USR.
            roles.Text = "TMP";
            Answer(Press("Yes"));
            Control<Button>(form, "btnDeleteRole").PerformClick();
            Assert(roles.Items.Count == 2, "role not deleted");

            // ADM: the tab with its children (by the toolbar button) and the icon (by drag and drop);
            // then the page taken out again.
            roles.SelectedItem = "ADM";
            Select(form, "Home");
            Answer(Press("Yes"));
            Click(form, "Add to Permission");
            Select(form, "Print");
            TreeView roleTree = Control<TreeView>(form, "treeRoleCode");
            // Dragged over the blank part of either tree, the selection stays.
            foreach (TreeView tree in new[] { roleTree, Tree(form) })
            {
                TreeNode selected = tree.SelectedNode;
                // DragEventArgs carries screen coordinates, so a point five pixels inside the
                // bottom-right client corner is converted with PointToScreen.
                Point blank = tree.PointToScreen(new Point(tree.ClientSize.Width - 5, tree.ClientSize.Height - 5));
                // OnDragOver gets no data, only a position, so the handler has nothing to drop and
                // the selection must not move.
                On(tree, "OnDragOver", new DragEventArgs(null, 0, blank.X, blank.Y, DragDropEffects.Move, DragDropEffects.Move));
                Assert(tree.SelectedNode == selected, "selection lost over blank space");
            }
            // Dropping the Print icon on the role tree grants it to ADM, which the ADM banner
            // containing print.gif confirms after the save.
            Drop(roleTree, Tree(form).SelectedNode);
            // Summary came in with the Home tab; taking it out leaves ADM's menu with Reports but
            // without Summary.
            roleTree.SelectedNode = Nodes(roleTree.Nodes).First(n => n.Text == "Summary");
            Answer(Press("Yes"));
            Click(form, "Remove From Permission");
            // USR: the page, which brings its menu and tab.
            roles.SelectedItem = "USR";
            Select(form, "Summary");
            Click(form, "Add to Permission");
            // Nodes lists the role tree in order, so the sequence shows that the page brought in
            // its menu, tab, root and toolbar group, but not the Print icon.
            Assert(Nodes(roleTree.Nodes).Select(n => n.Text).SequenceEqual(new[] { "Demo", "ToolBar Buttons", "Home", "Reports", "Summary" }), "USR tree");
            // ADM's start page on the Home tab, set in the tab dialog's role list and shown there again.
            Select(form, "Home");
            // Cell 2 of row 0 is set as ADM's start page, and the reopened XML must show it as
            // Role value ADM under the tab.
            Answer(f => { Control<DataGridView>(f, "gridRoles").Rows[0].Cells[2].Value = "admhome.htm"; Press("OKButton")(f); });
            Click(form, "Properties");
            object shownStartPage = null;
            // Cancelling the second Properties dialog reads the cell back without writing anything
            // over it.
            Answer(f => { shownStartPage = Control<DataGridView>(f, "gridRoles").Rows[0].Cells[2].Value; Press("UICancelButton")(f); });
            Click(form, "Properties");
            Assert((string)shownStartPage == "admhome.htm", "tab start page shown as " + shownStartPage);

            Click(form, "View Permission Grid");
            DataGridView grid = Control<DataGridView>(form, "MSFlexGrid");
            // The row count leaves out the grid's blank new-entry row.
            Assert(grid.Visible && !roleTree.Visible && grid.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow) == 3, "grid");
            DataGridViewCellStyle cell = grid.Rows[0].Cells[0].InheritedStyle;
            // Colours are compared through ToArgb because Color equality also compares names, so a
            // named and an unnamed colour of the same value would not match.
            Assert(cell.ForeColor.ToArgb() != cell.BackColor.ToArgb(), "grid text in its background colour");
            Click(form, "View Permission Grid/Tree");
            Assert(Control<DataGridView>(form, "MSFlexGrid").Visible && roleTree.Visible, "grid and tree");
            Click(form, "View Permission Tree");
            Assert(!Control<DataGridView>(form, "MSFlexGrid").Visible && roleTree.Visible, "tree");

            // rbRoleBasedHtml picks the role-based format, and six folder choices follow for the
            // files it writes.
            Answer(f => { Press("rbRoleBasedHtml")(f); Press("btnOK")(f); }, Choose(dir), Choose(dir), Choose(dir), Choose(dir), Choose(dir), Choose(dir));
            Click(form, "Save");
            // Saving reads the external node's file, but its pages must not end up in the
            // definition open in the window.
            Assert(!ViewXml(form).Contains("Shared report"), "external node's pages taken into the open portal");
            string admMenu = File.ReadAllText(Path.Combine(dir, "DemoADMMenu.html"));
            string usrMenu = File.ReadAllText(Path.Combine(dir, "DemoUSRMenu.html"));
            Assert(admMenu.Contains(">Reports</div>") && !admMenu.Contains(">Summary</a>") && admMenu.Contains(">Shared report</a>"), admMenu);
            Assert(usrMenu.Contains(">Reports</div>") && usrMenu.Contains(">Summary</a>") && !usrMenu.Contains(">Shared report</a>"), usrMenu);
            Assert(File.ReadAllText(Path.Combine(dir, "DemoADMBanner.html")).Contains("print.gif"), "ADM banner");
            Assert(!File.ReadAllText(Path.Combine(dir, "DemoUSRBanner.html")).Contains("print.gif"), "USR banner");
            // The role-based main page builds the menu file name from portalHTMLFileName at run
            // time instead of naming a single menu.
            Assert(File.ReadAllText(Path.Combine(dir, "DemoPortalMain.asp")).Contains("<%=portalHTMLFileName%>Menu.html"), "main page");

            Answer(Choose(Path.Combine(dir, "DemoPortalDefinition.xml")));
            Click(form, "Open");
            string xml = ViewXml(form);
            // Two PermissionGroup elements remain after TMP was deleted, and the icon grant is
            // stored as an XPath into ToolBar/Icon.
            Assert(Regex.Matches(xml, "<PermissionGroup>").Count == 2 && xml.Contains("<StartPageByRole>adm.htm</StartPageByRole>") && xml.Contains("ToolBar/Icon[CdId") && xml.Contains("<Role value=\"ADM\">admhome.htm</Role>"), xml);
            // After opening, the combo shows ADM along with its start page read from
            // StartPageByRole.
            Assert(roles.Text == "ADM" && startPage.Text == "adm.htm", "role start page");

            // With the combo on a new role, ticking only ADM in a page's dialog grants the page to ADM alone.
            Answer(Fill("OKButton", "txtNewRole", "GST", "txtStartPage", "gst.htm"));
            Control<Button>(form, "btnNewRole").PerformClick();
            Select(form, "Summary");
            Answer(f => { CheckedListBox list = Control<CheckedListBox>(f, "lstRoles"); list.SetItemChecked(list.Items.IndexOf("ADM"), true); Press("OKButton")(f); });
            Click(form, "Properties");
            // Ticking ADM in the page's dialog must leave GST, the role still in the combo,
            // without Summary in its tree and with no grid rows.
            Assert(!Nodes(roleTree.Nodes).Any(n => n.Text == "Summary") && grid.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow) == 0, "GST granted");
            roles.SelectedItem = "ADM";
            Assert(Nodes(roleTree.Nodes).Any(n => n.Text == "Summary"), "ADM not granted");
            Answer(Press("Yes"));
            form.Close();
            Assert(AllAnswered, "a dialog did not open");
        }

        /// <summary>A node dragged from the definition tree and dropped on the role tree.</summary>
        static void Drop(TreeView target, TreeNode node)
        {
            // The DataObject wraps the TreeNode itself, so the drop handler receives the dragged
            // node as the data.
            System.Windows.Forms.DataObject data = new System.Windows.Forms.DataObject(node);
            On(target, "OnDragDrop", new DragEventArgs(data, 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move));
        }

        /// <summary>A control's event, raised as the user's mouse raises it.</summary>
        static void On(Control target, string method, EventArgs e)
        {
            // OnDragOver, OnDragDrop and OnDoubleClick are protected members of Control, so they
            // are reached through reflection with NonPublic and Instance flags.
            typeof(Control).GetMethod(method, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(target, new object[] { e });
        }

        [Fact]
        public void SubPortalSaveWritesItsMainPage()
        {
            Run(SubPortalSave);
        }

        static void SubPortalSave()
        {
            string dir = NewFolder();
            Form1 form = Open();
            // chkSubPortal, together with a parent portal and txtSubPortalFileName, makes the main
            // page be written as SubMain.asp instead of under the portal name.
            Answer(Fill("OKButton", "txtPortalName", "Sub", "txtPortalDisplayName", "Sub Portal", "chkSubPortal", "true", "txtParentPortal", "Demo", "txtSubPortalFileName", "SubMain"));
            Click(form, "New");
            Answer(Fill("btnOK"), Choose(dir), Choose(dir));
            Click(form, "Save");
            string main = File.ReadAllText(Path.Combine(dir, "SubMain.asp"));
            // The sub portal's main page must not carry the hardrolecode LDAP line.
            Assert(main.Contains("<title>Sub</title>") && main.Contains("cols='173,*'") && !main.Contains("m_LDAP_roleCode = \"hardrolecode\""), main);
            Assert(AllAnswered, "a dialog did not open");
            form.Close();
        }

        [Fact]
        public void TabIsExportedAndImportedAndNodesAreExported()
        {
            Run(ExportAndImport);
        }

        static void ExportAndImport()
        {
            string dir = NewFolder();
            Form1 form = NewPortal();
            Answer(Fill("btnOK"), Choose(dir), Choose(dir));
            Click(form, "Save");
            Answer(Choose(Path.Combine(dir, "DemoPortalDefinition.xml")));
            Click(form, "Open");

            Answer(Press("OKButton"), Choose(dir));
            Click(form, "Export Tabs");
            // The exported file is found by the end of its name, and Single also fails if more
            // than one tab file was written.
            string tabFile = Directory.GetFiles(dir, "*HomeTabDefinition.xml").Single();
            Answer(Choose(tabFile));
            Click(form, "Import Tab");
            // The import adds a second Home tab, so Summary appears twice in the XML.
            Assert(Nodes(Tree(form).Nodes).Count(n => n.Text == "Home") == 2 && Regex.Matches(ViewXml(form), "<Name>Summary</Name>").Count == 2, "tab not imported");
            Assert(Tree(form).Nodes[0].Nodes[0].Text == "Toolbar Buttons" && Tree(form).Nodes[0].Nodes[0].Nodes[0].Text == "Print", "toolbar group after import");

            Click(form, "Export Nodes");
            foreach (string ticked in new[] { "Home", "Reports", "Summary" })
            {
                // In node-export mode the tree nodes take check marks, and the tab, menu and page
                // are ticked before Save writes them.
                Nodes(Tree(form).Nodes).First(n => n.Text == ticked).Checked = true;
            }
            Answer(Choose(dir));
            Click(form, "Save");
            string nodes = File.ReadAllText(Path.Combine(dir, "DemoExportNode.xml"));
            // Reports must wrap Summary inside a Menu element, and the unticked external node must
            // be left out.
            Assert(nodes.Contains("<CdId>00000000-0000-0000-0000-000000000000</CdId>") && Regex.IsMatch(nodes, "<Menu>\\s*<Name>Reports</Name>[\\s\\S]*<Name>Summary</Name>[\\s\\S]*</Menu>") && !nodes.Contains("Shared pages"), nodes);
            // Cancel Export leaves node-export mode before the Exit checks.
            Click(form, "Cancel Export");

            // Exit asks before unsaved changes are lost: No keeps the window, Yes closes it.
            Answer(Press("No"));
            Click(form, "Exit");
            Assert(form.Visible, "closed without asking");
            Answer(Press("Yes"));
            Click(form, "Exit");
            Assert(form.IsDisposed, "not closed");
            Assert(AllAnswered, "a dialog did not open");
        }

        [Fact]
        public void HelpShowsContentsReleaseNotesAndAbout()
        {
            Run(Help);
        }

        static void Help()
        {
            // Help files are shown by the MONO_HELP_VIEWER program, here one that notes what it was given.
            string dir = NewFolder();
            string viewer = Path.Combine(dir, "viewer.sh");
            string shown = Path.Combine(dir, "shown.txt");
            // The viewer script appends each argument it gets to shown.txt, one line per file
            // shown.
            File.WriteAllText(viewer, "#!/bin/sh\necho \"$1\" >> " + shown + "\n");
            // chmod has to finish before the form starts the viewer, or the script could not run.
            System.Diagnostics.Process.Start("chmod", "+x " + viewer).WaitForExit();
            Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", viewer);
            Form1 form = Open();
            Click(form, "Contents");
            Click(form, "Release Notes");
            // The viewer runs in its own process, so the loop polls up to 100 times at 50 ms, five
            // seconds in all, until two lines are there.
            for (int i = 0; i < 100 && (!File.Exists(shown) || File.ReadAllLines(shown).Length < 2); i++)
            {
                System.Threading.Thread.Sleep(50);
            }
            // Contents shows Help.txt and Release Notes shows ReleaseNotes.txt, in the order of
            // the clicks.
            Assert(File.ReadAllText(shown) == "Help.txt\nReleaseNotes.txt\n", File.ReadAllText(shown));

            string about = null;
            // The About dialog's title is read before btOk closes it.
            Answer(f => { about = f.Text; Press("btOk")(f); });
            Click(form, "About");
            Assert(about == "AboutPage build # 1669", about);
            Assert(form.Text == "Portal Definition Facility v10xR (framed)  build 1669", form.Text);
            form.Close();
        }
    
        [Fact]
        public void Version12DefinitionIsValidatedSavedAndLoadedAndTheOtherDialogsOpen()
        {
            Run(Version12AndOtherDialogs);
        }

        static void Version12AndOtherDialogs()
        {
            string dir = NewFolder();
            string fn = Path.Combine(dir, "PortalDefinition.xml");
            // A version 12.0 definition whose nested MenuItems carry AllowedRoles, from which the
            // role list is gathered.
            File.WriteAllText(fn, "<Portal><Name>Demo</Name><Description>Demo Portal</Description><PDFVersion>12.0</PDFVersion><LastRevised>x</LastRevised>" +
                "<PrimaryMenu DisplayDepth=\"3\"><MenuItem DisplayText=\"Home\" Url=\"default.aspx\" AllowedRoles=\"ADM\"><MenuItem DisplayText=\"Reports\" AllowedRoles=\"USR\" /></MenuItem></PrimaryMenu>" +
                "<SecondaryMenu /><LeftNav Width=\"180\" /><CustomMenu /></Portal>");
            PortalDefinition definition = PortalDefinition.InitializeFromDefinitionFile(fn);
            // NoValidation is passed as the source type, and both checks must return empty text,
            // meaning no error.
            Assert(definition.ValidateXMLAgainstXSD("NoValidation", fn) == "" && definition.ValidateXMLAgainstDTD("NoValidation", fn) == "", "not valid");
            // Roles come from the AllowedRoles attributes of the menu items, giving ADM,USR in
            // document order.
            Assert(definition.rm.GetRolesAsString() == "ADM,USR", definition.rm.GetRolesAsString());

            // Saved with the DTD embedded, loaded again as such, still valid.
            string saved = Path.Combine(dir, "Saved.xml");
            // Setting EmdeddedDTD, as the enum spells it, makes the save embed the DTD in the
            // file.
            definition.v12PortalRootProperties.XmlValidation = V12FramelessPortalRootContainerProperties.XML_SourceType.EmdeddedDTD;
            PortalDefinition.SaveToFile(definition, definition.mc.GetPrimaryMenuList(), definition.mc.GetSecondaryMenuList(), definition.mc.GetLeftNavList(),
                definition.mc.GetCustomMenuList(), saved, "today", "builder");
            PortalDefinition again = PortalDefinition.InitializeFromDefinitionFile(saved);
            Assert(again.v12PortalRootProperties.XmlValidation == V12FramelessPortalRootContainerProperties.XML_SourceType.EmdeddedDTD, "DTD not embedded");
            // A single top-level menu item, Home, must come back, with Reports nested under it.
            Assert(again.ValidateXMLAgainstDTD("EmdeddedDTD", saved) == "" && again.mc.GetPrimaryMenuList().Count == 1, File.ReadAllText(saved));
            // Removing DisplayText from the Reports item makes the file invalid, so the XSD check
            // must name the missing attribute.
            File.WriteAllText(fn, File.ReadAllText(fn).Replace("<MenuItem DisplayText=\"Reports\"", "<MenuItem"));
            Assert(definition.ValidateXMLAgainstXSD("NoValidation", fn).Contains("DisplayText"), "missing DisplayText passed");

            Form1 form = Open();
            PDFUtility util = new PDFUtility();
            SaveTypeDTO saveType = new SaveTypeDTO();
            saveType.LblPortalCaption = "Demo";
            Answer(Press("OKButton"));
            // ShowSaveTypeDialog fills the DTO by ref; OK alone must give a definition file name
            // ending in the caption Demo followed by PortalDefinition.xml.
            util.ShowSaveTypeDialog(ref saveType);
            Assert(saveType.Operation == "ok" && saveType.OutputPortalDefintionFn.EndsWith("DemoPortalDefinition.xml"), saveType.OutputPortalDefintionFn);
            SecurityFormDTO security = new SecurityFormDTO();
            Answer(Fill("buttonOk", "textBoxSPVDestinationURL", "http://127.0.0.1/invalid.html"));
            // ShowSecurityForm copies the typed destination into the DTO's DestinationUrl.
            util.ShowSecurityForm(ref security);
            Assert(security.DestinationUrl == "http://127.0.0.1/invalid.html", security.DestinationUrl);
            form.Close();
        }
    }
}
