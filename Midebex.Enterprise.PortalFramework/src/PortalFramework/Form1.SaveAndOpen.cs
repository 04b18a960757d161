/*
 * Loads, saves and exports a portal definition held in _portalDefinition, and mirrors it in the
 * tvPortalDefinition tree, the treeRoleCode tree, the role combo and the toolbar icon list.
 * Opening reads an XML file, resets all state through ClearAll, deserializes either a full portal
 * or an exported tab set, then rebuilds the trees, the toolbar group and the role list in that
 * order. Saving writes the serialized definition, then renders banner, menu, drop-down, frameset
 * and per-role files through XSL sheets chosen by Globals.gStyleSheet, as the save options dialog
 * asks. When the tree shows check boxes or the loaded file was an export, saving writes only the
 * selected nodes as a one-tab export file. An asterisk in the caption marks unsaved changes and
 * drives the save prompt.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Midebex.Enterprise.Security.Solutions.UserOM;
using System.Xml.XPath;
using System.Xml;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Serialization;
using System.Web;
using System.Security.Principal;
using System.Xml.Xsl;

namespace Midebex.Enterprise.PortalFramework
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Makes sure the portal tree has a "Toolbar Buttons" group under Root, keyed
        /// "Toolbar_Root", and fills it with one child per toolbar icon. The role tree may also get
        /// a group of its own. It needs the Root node to exist already, so mnuOpen_Click calls it
        /// right after BuildTree.
        /// </summary>
        internal void BuildTreeFromTBButtons()
        {
            // The TreeNodeCollection string indexer returns null for a missing key, so a null here
            // means no toolbar group exists yet.
            TreeNode ToolbarTreeNode = tvPortalDefinition.Nodes["Root"].Nodes["Toolbar_Root"];
            // The toolbar group is inserted at position 0 only when a Tab child already exists.
            // The fallback below still adds one when no tab was found, so every path leaves
            // exactly one "Toolbar_Root".
            if (!tvPortalDefinition.Nodes["Root"].Nodes.ContainsKey("Toolbar_Root"))
            {
                // Only the root's direct children are scanned; the first one whose ImageKey is
                // "Tab" is enough to decide.
                for (int i = 0; i <= tvPortalDefinition.Nodes["Root"].Nodes.Count - 1; i++)
                {
                    if (tvPortalDefinition.Nodes["Root"].Nodes[i].ImageKey == "Tab")
                    {
                        ToolbarTreeNode = new TreeNode("Toolbar Buttons");
                        ToolbarTreeNode.ImageKey = "ToolBar";
                        ToolbarTreeNode.SelectedImageKey = "ToolBar";
                        ToolbarTreeNode.Name = "Toolbar_Root";
                        tvPortalDefinition.Nodes["Root"].Nodes.Insert(0, ToolbarTreeNode);
                        break;
                    }
                }
            }
            // This runs whenever "Toolbar_Root" was not already present and the loop did not
            // create it.
            if (ToolbarTreeNode == null)
            {
                ToolbarTreeNode = new TreeNode("Toolbar Buttons");
                ToolbarTreeNode.ImageKey = "ToolBar";
                ToolbarTreeNode.SelectedImageKey = "ToolBar";
                ToolbarTreeNode.Name = "Toolbar_Root";
                tvPortalDefinition.Nodes["Root"].Nodes.Insert(0, ToolbarTreeNode);
            }

            ToolbarTreeNode = null;
            // The role tree is handled only when it has nodes and no "Toolbar_Root" child yet;
            // ToolbarTreeNode was reset above so that the portal tree's node does not leak into
            // this check.
            if (treeRoleCode.Nodes.Count > 0 && !(treeRoleCode.Nodes["Root"].Nodes.ContainsKey("Toolbar_Root")))
            {
                if (treeRoleCode.Nodes.Count > 0)
                {
                    // If a Tab child is found, ToolbarTreeNode is set to that tab, which skips the
                    // creation below; a new group is made only when the role root has no Tab
                    // child.
                    for (int i = 0; i <= treeRoleCode.Nodes["Root"].Nodes.Count - 1; i++)
                    {
                        if (treeRoleCode.Nodes["Root"].Nodes[i].ImageKey == "Tab")
                        {
                            ToolbarTreeNode = treeRoleCode.Nodes["Root"].Nodes[i];
                            break;
                        }
                    }
                }
                if (ToolbarTreeNode == null)
                {
                    ToolbarTreeNode = new TreeNode("Toolbar Buttons");
                    ToolbarTreeNode.Name = "Toolbar_Root";
                    ToolbarTreeNode.ImageKey = "Toolbar";
                    ToolbarTreeNode.SelectedImageKey = "Toolbar";
                    // The insert also requires that no child is keyed "Toolbar", so a role tree
                    // that already holds a group under either key gets no second one.
                    if (treeRoleCode.Nodes.Count > 0 && !(treeRoleCode.Nodes["Root"].Nodes.ContainsKey("Toolbar_Root")) && !(treeRoleCode.Nodes["Root"].Nodes.ContainsKey("Toolbar")))
                        treeRoleCode.Nodes["Root"].Nodes.Insert(0, ToolbarTreeNode);
                }
            }
            // Each icon is keyed by its CdId, which lets later lookups by Name find the icon; an
            // icon already in the group is not added again.
            ToolbarTreeNode = tvPortalDefinition.Nodes["Root"].Nodes["Toolbar_Root"];
            foreach (var ic in _portalDefinition.Toolbar.ToolbarIcons)
            {
                if (!ToolbarTreeNode.Nodes.ContainsKey(ic.CdId))
                    tvPortalDefinition.Nodes["Root"].Nodes["Toolbar_Root"]
                        .Nodes.Add(ic.CdId, ic.Name, "Icon", "Icon");
            }
            // Expanding the group shows the icons just added without the user having to open it.
            ToolbarTreeNode.Expand();
        }
        /// <summary>
        /// Appends the definition's icon names to IconList without clearing it first, so the caller
        /// must clear the list beforehand if it should not keep its earlier entries.
        /// </summary>
        internal void ReloadToolbarIconList()
        {
            foreach (string n in _portalDefinition.Toolbar.GetIconNames())
            {
                IconList.Items.Add(n);
            }
        }

        /// <summary>
        /// Only exactly 1 maps to true; 0, 2 and -1 all give false.
        /// </summary>
        internal bool IntToBool(int v)
        {
            if (v == 1)
                return true;
            else
                return false;
        }


        /// <summary>
        /// Returns one row per root child other than "Root" and "Toolbar_Root": column 0 is the
        /// child's position in the root's child list as a string, and column 1 is its display text.
        /// For root children [Toolbar_Root, TabA, TabB], total is 3, Count ends at 2, and the rows
        /// are ("1","TabA") and ("2","TabB").
        /// </summary>
        internal string[,] GetIndexedTabsFromTreeView()
        {
            int Count = 0;

            // GetNodeCount(false) counts only direct children, so deeper menus and pages are not
            // walked.
            int total = tvPortalDefinition.Nodes[0].GetNodeCount(false);
            string[,] VarIndexTab = new string[total, 2];

            for (int x = 0; x < total; x++)
            {
                if (tvPortalDefinition.Nodes[0].Nodes[x].Name != "Root" && tvPortalDefinition.Nodes[0].Nodes[x].Name != "Toolbar_Root")
                {

                    // The tree node's Name holds the definition node's CdId, which is how tree
                    // entries are matched back to the model.
                    INode TabNode = Util.GetNodeByCdId<TabNode>(_portalDefinition.Tabs, tvPortalDefinition.Nodes[0].Nodes[x].Name);
                    if (TabNode is TabNode)
                    {
                        // A row is filled only when the lookup yields a TabNode, but Count still
                        // advances for any other match, so that row keeps its null entries.
                        VarIndexTab[Count, 0] = System.Convert.ToString(x);
                        VarIndexTab[Count, 1] = tvPortalDefinition.Nodes[0].Nodes[x].Text;
                    }
                    Count++;
                }
            }
            // Count is the number of root children other than the toolbar group, so every tab is
            // copied whether or not the portal has a toolbar group.
            string[,] buildArray = new string[Count, 2];

            // Copies the first Count rows into an array sized exactly to the counted children,
            // dropping the unused tail of VarIndexTab.
            for (int y = 0; y < Count; y++)
            {
                buildArray[y, 0] = VarIndexTab[y, 0];
                buildArray[y, 1] = VarIndexTab[y, 1];
            }
            return buildArray;
        }
        /// <summary>
        /// Enables a fixed set of toolbar items by index through ChangeToolbarItemAccessibility.
        /// </summary>
        internal void EnableToolbar()
        {
            ChangeToolbarItemAccessibility(2, true);
            ChangeToolbarItemAccessibility(3, true);
            ChangeToolbarItemAccessibility(5, true);
            ChangeToolbarItemAccessibility(7, true);
            ChangeToolbarItemAccessibility(11, true);
            ChangeToolbarItemAccessibility(12, true);
            ChangeToolbarItemAccessibility(13, true);
            ChangeToolbarItemAccessibility(14, true);
        }


        /// <summary>
        /// Adds a permission group for RoleId with its start page, marks the caption as modified
        /// and lists the role in cmbRole. An existing role code is refused with a message and
        /// changes nothing.
        /// </summary>
        internal void CreateNewRole(string RoleId, string startPage)
        {
            if (_portalDefinition.Permissions.RoleExists(RoleId))
            {
                MessageBox.Show("Cannot create new role. Role Code " + RoleId + " already exists.", "Already Exists", MessageBoxButtons.OK);
                return;
            }
            else
            {
                // A second scan of PermissionGroups by RoleId guards the Add, so even if
                // RoleExists missed a match, no duplicate group is appended.
                bool RecordExists = false;
                foreach (PermissionGroup permRow in _portalDefinition.Permissions.PermissionGroups)
                {
                    if (permRow.RoleId == RoleId)
                    {
                        RecordExists = true;
                        break;
                    }
                }
                if (!RecordExists)
                {
                    _portalDefinition.Permissions.PermissionGroups.Add(Util.AddRole(RoleId, startPage));
                }

                Text = Util.SetModifiedFileIndicator(Text);
                // The combo gets the role even when the group scan found a record, since only the
                // Add is guarded.
                cmbRole.Items.Add(RoleId);
            }
        }

        /// <summary>
        /// Leaves export mode: it re-enables the grid, the role tree and the permission box, and
        /// turns tree check boxes off.
        /// </summary>
        internal void CancelExport()
        {
            MSFlexGrid.Enabled = true;
            treeRoleCode.Enabled = true;
            PermissionBox.Enabled = true;
            ChangeToolbarItemAccessibility(2, true);
            ChangeToolbarItemAccessibility(3, true);
            ChangeToolbarItemAccessibility(5, true);
            ChangeToolbarItemAccessibility(7, true);
            ChangeToolbarItemAccessibility(8, true);
            ChangeToolbarItemAccessibility(9, true);
            // Turning CheckBoxes off matters because mnuSave_Click treats a tree with check boxes
            // as a request to export instead of save.
            tvPortalDefinition.CheckBoxes = false;
        }


        /// <summary>
        /// Starts an untitled portal from the new-portal dialog's values. ClearAll first empties
        /// the trees and roles and creates a fresh definition, which is then replaced by another
        /// fresh one and filled from dto.
        /// </summary>
        internal void DefineNewPortal(NewPortalDTO dto)
        {
            ClearAll();
            // The root tree node is keyed "Root", the key that BuildTreeFromTBButtons, ExportNode
            // and btnProperties_Click look for.
            tvPortalDefinition.Nodes.Add("Root", dto.PortalName);
            tvPortalDefinition.Nodes[0].Expand();
            _portalDefinition = new PortalDefinitionV10();
            _portalDefinition.Name = dto.PortalName;
            _portalDefinition.PortalDescription.Value = dto.PortalDisplayName;
            _portalDefinition.ParentPortal = dto.ParentPortal;
            _portalDefinition.SubPortalFileName = dto.SubPortalFileName;
            _portalDefinition.DefaultPage = dto.DefaultPage;
            _portalDefinition.TabWidth = "AutoSize";
            _portalDefinition.Containers = dto.Containers;
            _portalDefinition.ThemeTitle = dto.ThemeTitle;
            _portalDefinition.ThemeBarColor = System.Convert.ToString(FrmPortalEdit.SPT || FrmPortalEdit.STA);
            _portalDefinition.RoleCodeRef = dto.RoleCode;
            _portalDefinition.MaxSubPortals = dto.MaxSubPortals;
            // Flags such as SaveLogonData, LockNavigation, UserProfiles and RoleCodeOverride are
            // stored as strings from bool.ToString(), so they hold "True" or "False" and are read
            // back through StrToBool.
            _portalDefinition.SaveLogonData = dto.SaveLogonData.ToString();
            _portalDefinition.MultipleDomains = dto.MultipleDomains;
            _portalDefinition.LockNavigation = dto.LockNavigation.ToString();
            _portalDefinition.LDAP = dto.Ldap;
            _portalDefinition.UserProfiles = dto.UserProfiles.ToString();
            _portalDefinition.SubPortalOpenFull = dto.SubOpenFull;
            _portalDefinition.RoleCodeOverride = dto.OverrideRoleCode.ToString();
            ViewMenuItem.DropDownItems[0].Enabled = true;
            ViewMenuItem.DropDownItems[1].Enabled = true;
            ViewMenuItem.DropDownItems[2].Enabled = true;
            ViewMenuItem.DropDownItems[3].Enabled = true;
            NewRole.Enabled = true;
            DeleteRole.Enabled = true;
            // The trailing "*" marks unsaved changes, so mnuSafeSaveDialog will offer to save
            // before another portal is opened.
            Text = Title + " : [untitled]*";
            tvPortalDefinition.SelectedNode = tvPortalDefinition.Nodes[0];
            fileMenuItem.DropDownItems[2].Enabled = true;
            fileMenuItem.DropDownItems[2].Enabled = true;
            SaveToolStripButton.Enabled = true;
            lblPortal.Text = dto.PortalName;

            tvPortalDefinition.NodeMouseClick += this.TreeNodeMouseHandler;
            commonDialog.FileName = string.Empty;
            lblPortal.Text = dto.PortalName;
            cmbRole.Enabled = true;
            TextRolestartPage.Enabled = true;

        }


        /// <summary>
        /// Prompts to save only when the caption contains "*". Answering Yes runs the full save,
        /// and its result is ignored. Answering No resets the caption to untitled only when
        /// updateCaption is true; mnuOpen_Click passes false because ClearAll resets the caption
        /// anyway.
        /// </summary>
        internal void mnuSafeSaveDialog(bool updateCaption)
        {
            if (Text.IndexOf("*") != -1)
            {
                DialogResult answer = MessageBox.Show("Save Changes?", "Save Changes", MessageBoxButtons.YesNo);
                if (answer == DialogResult.Yes)
                {
                    mnuSave_Click();
                }
                else
                {
                    if (updateCaption)
                        Text = Title + " : [untitled]";
                }
            }
        }
        /// <summary>
        /// Returns true when a file was written, or when export mode handled the save. It returns
        /// false when the options dialog or the file dialog was cancelled.
        /// </summary>
        internal bool mnuSave_Click()
        {
            string xml = string.Empty;
            string xmlFilePath = string.Empty;
            bool ASPVersion = false;
            int xmlPathLength = 0;
            // Export mode applies when the tree shows check boxes or the loaded file was an export
            // file, as recorded by mnuOpen_Click in IsExportNode.
            if (tvPortalDefinition.CheckBoxes || _portalDefinition.StrToBool(_portalDefinition.IsExportNode))
            {
                ExportNode();
                return true;  // If Exportnode is True, done saving
            }

            PDFSaveDTO saveDTO = new PDFSaveDTO();
            saveDTO.Display_Name_File = _portalDefinition.DisplayNameFile;
            saveDTO.Display_name_Virtual = _portalDefinition.DisplayNameVirtual;
            saveDTO.UrlArrayLength = Util.GetPersistentURLArrayLength();
            // The dialog fills saveDTO by ref; every later branch is driven by its flags, such as
            // DeveloperFormat, CreateAspStartPage and RoleBasedHtmlFormat.
            Util.ShowSavePDF10Dialog(ref saveDTO);

            if (saveDTO.OKClicked)
            {
                if (saveDTO.RoleBasedHtmlFormat)
                {
                    // These checks only warn; the save goes on either way. A sub-portal needs
                    // WebState or a hard-coded role code, and a top-level portal needs one of
                    // those or LDAP.
                    if (_portalDefinition.ParentPortal.Trim().Length > 0)
                    {
                        if (!_portalDefinition.StrToBool(_portalDefinition.SaveLogonData) && !_portalDefinition.StrToBool(_portalDefinition.RoleCodeOverride))
                        {
                            MessageBox.Show("WebState or Hard-Coded Role Code MUST be used with HTML ROle Version.", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                    else // Must be using WAS
                    {
                        if (!_portalDefinition.StrToBool(_portalDefinition.SaveLogonData) && !_portalDefinition.StrToBool(_portalDefinition.RoleCodeOverride) && !(System.Convert.ToBoolean(_portalDefinition.LDAP)))
                        {
                            MessageBox.Show("LDAP must be used for HTML Role Version. Please check the LDAP box in Portal Properties.", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }

                SaveDialog.Filter = "XML Files (*.xml)|*.xml";
                SaveDialog.FileName = lblPortal.Text + "PortalDefinition.xml";

                if (SaveDialog.ShowDialog() != DialogResult.Cancel)
                {

                    xmlFilePath = SaveDialog.FileName;
                    // This is the index just past the last slash or backslash. For "C:\x\P.xml" it is
                    // 5, so the calls below give the folder "C:\x\" with its trailing slash.
                    // The variable xmlFileNameOnly actually holds that folder.
                    xmlPathLength = Util.RightMostSlashPos(xmlFilePath);
                    string xmlFileNameOnly = Util.GetPathFromFn(xmlFilePath);
                    // The XML is serialized once; the copy written to disk is taken before any of
                    // the developer-format changes below.
                    xml = PDFUtility.SerializeObject(_portalDefinition);
                    bool success = true;
                    string appPathDisplay = string.Empty;
                    if (success)
                    {
                        // The definition file is written before any generated HTML, so it is kept
                        // even if a later dialog is cancelled.
                        File.WriteAllText(xmlFilePath, xml);

                        appPathDisplay = SaveDialog.FileName.Substring(0, xmlPathLength);
                        if (appPathDisplay.ToLower().IndexOf(@"project area\dynamicportal\bin\xml") >= 0)
                        {
                            appPathDisplay = appPathDisplay.Replace(@"project area\dynamicportal\bin\xml", @"project area\dynamicportal\web");
                        }


                        // In developer format, every Visible flag is forced to true in the
                        // in-memory XML, and directory references are optionally removed. The role
                        // HTML built at the end also uses this altered XML.
                        if (saveDTO.DeveloperFormat)
                        {
                            xml = MakeAllItemsVisible(xml);
                            if (saveDTO.RemoveDirectoryReferences)
                            {
                                xml = Util.RemoveDirReferences(ref xml);
                            }

                            // With an ASP start page, banner and menu are rendered as .html
                            // (ASPVersion false). Otherwise AspVersionAllFiles chooses .asp or
                            // .html.
                            if (saveDTO.CreateAspStartPage)
                            {
                                saveDTO.VersionType = "Prod";
                                if (saveDTO.CreateBannerFile)
                                    BuildBannerHTML(xml, false, xmlFileNameOnly);
                                if (saveDTO.CreateMenufile)
                                    BuildMenuHTML(xml, false, xmlFileNameOnly);
                                if (saveDTO.CreateDropDown)
                                    BuildDropDownMenuInc(xml, xmlFileNameOnly);
                            }
                            else
                            {
                                ASPVersion = saveDTO.AspVersionAllFiles;
                                if (saveDTO.CreateBannerFile)
                                    BuildBannerHTML(xml, ASPVersion, xmlFileNameOnly);
                                if (saveDTO.CreateMenufile)
                                    BuildMenuHTML(xml, ASPVersion, xmlFileNameOnly);
                                if (saveDTO.CreateDropDown)
                                    BuildDropDownMenuInc(xml, xmlFileNameOnly);
                            }
                        }
                        if (saveDTO.AspVersionAllFiles)
                            saveDTO.VersionType = "Prod";
                        // A portal with no ParentPortal gets top-level framesets; one with a
                        // parent gets sub-portal framesets. Both receive saveDTO, whose
                        // VersionType may have been set to "Prod" just above.
                        if (saveDTO.CreatePortalstartPage)
                        {
                            if (_portalDefinition.ParentPortal == string.Empty)
                                BuildPortalFramesets(saveDTO, xmlFileNameOnly);
                            else
                                BuildSubPortalFramesets(saveDTO, xmlFileNameOnly);
                        }
                        if (saveDTO.RoleBasedHtmlFormat)
                        {
                            BuildRoleHTML(xml, xmlFileNameOnly);
                        }
                        // A successful save puts the file path in the caption without "*", which
                        // clears the unsaved mark.
                        Text = Title + " : " + xmlFilePath;
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Renders the drop-down menu include through PortalDDMenu.xsl and writes it as an .inc
        /// file.
        /// </summary>
        public void BuildDropDownMenuInc(string xml, string appPath)
        {
            string fileExtension = ".inc";

            saveFileDialog1.Filter = "INC Files (*.inc)|*.inc";
            string rightFileName = Util.OpenPortalXSL("PortalDDMenu.xsl");

            // An empty sheet path only shows a message; rendering is still attempted with the
            // empty path.
            if (string.IsNullOrEmpty(rightFileName))
            {
                MessageBox.Show("Unable to open file " + rightFileName);
            }


            string DropdowntHtml = Util.BuildHTMLForV10(xml, rightFileName, appPath);

            saveFileDialog1.FileName = lblPortal.Text + "PortalDDMenu" + fileExtension;
            if (saveFileDialog1.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // Only the folder picked in the dialog is used. The file name is always rebuilt as
            // portal name + "PortalDDMenu.inc", and a cancelled dialog writes nothing.
            string SavedFile = Util.GetPathFromFn(saveFileDialog1.FileName) + lblPortal.Text + "PortalDDMenu" + fileExtension;
            File.WriteAllText(SavedFile, DropdowntHtml);


        }

        /// <summary>
        /// Renders the menu page through a stylesheet chosen by Globals.gStyleSheet, which
        /// mnuOpen_Click copies from the definition. For "DNAV" the sheet is PortalMenuDNAV.xsl;
        /// any other value, including null, falls back to PortalMenu.xsl. With portal "Sales" and
        /// ASPVersion true, the file is saved as SalesPortalMenu.asp in the chosen folder.
        /// </summary>
        public void BuildMenuHTML(string xml, bool ASPVersion, string appPath)
        {
            string fileExtension = string.Empty;
            string rightFileName = string.Empty;
            if (ASPVersion)
            {
                fileExtension = ".asp";
                saveFileDialog1.Filter = "ASP Files (*.asp)|*.asp";
            }
            else
            {
                fileExtension = ".html";
                saveFileDialog1.Filter = "HTML Files (*.html)|*.html";
            }

            if (Globals.gStyleSheet == "SPT")
                rightFileName = Util.OpenPortalXSL("PortalMenuSPT.xsl");
            else if (Globals.gStyleSheet == "DNAV")
                rightFileName = Util.OpenPortalXSL("PortalMenuDNAV.xsl");
            else if (Globals.gStyleSheet == "STA")
                rightFileName = Util.OpenPortalXSL("PortalMenuSTA.xsl");
            else if (Globals.gStyleSheet == "MYT")
                rightFileName = Util.OpenPortalXSL("PortalMenuMYT.xsl");
            else
                rightFileName = Util.OpenPortalXSL("PortalMenu.xsl");

            bool success = true;
            // Without a sheet path the method stops after the message, and no dialog is shown.
            if (string.IsNullOrEmpty(rightFileName))
            {
                MessageBox.Show("Unable to open file " + rightFileName);
                success = false;
            }

            if (success)
            {
                string MenuHtml = Util.BuildHTMLForV10(xml, rightFileName, appPath);


                saveFileDialog1.FileName = lblPortal.Text + "PortalMenu" + fileExtension;
                // Cancelling the dialog writes nothing. Otherwise only the chosen folder is kept,
                // and the name is rebuilt from the portal label.
                if (saveFileDialog1.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                string SavedMenuFile = Util.GetPathFromFn(saveFileDialog1.FileName) + lblPortal.Text + "PortalMenu" + fileExtension;
                File.WriteAllText(SavedMenuFile, MenuHtml);
            }
        }



        /// <summary>
        /// Works the same way as BuildMenuHTML, but with the Banner stylesheets and a
        /// "PortalBanner" file name, for example SalesPortalBanner.html.
        /// </summary>
        public void BuildBannerHTML(string xml, bool ASPVersion, string appPath)
        {
            string fileExtension = string.Empty;
            string rightFileName = string.Empty;
            if (ASPVersion)
            {
                fileExtension = ".asp";
                saveFileDialog1.Filter = "ASP Files (*.asp)|*.asp";
            }
            else
            {
                fileExtension = ".html";
                saveFileDialog1.Filter = "HTML Files (*.html)|*.html";
            }

            if (Globals.gStyleSheet == "SPT")
                rightFileName = Util.OpenPortalXSL("PortalBannerSPT.xsl");
            else if (Globals.gStyleSheet == "DNAV")
                rightFileName = Util.OpenPortalXSL("PortalBannerDNAV.xsl");
            else if (Globals.gStyleSheet == "STA")
                rightFileName = Util.OpenPortalXSL("PortalBannerSTA.xsl");
            else if (Globals.gStyleSheet == "MYT")
                rightFileName = Util.OpenPortalXSL("PortalBannerMYT.xsl");
            else
                rightFileName = Util.OpenPortalXSL("PortalBanner.xsl");

            bool success = true;
            if (string.IsNullOrEmpty(rightFileName))
            {
                MessageBox.Show("Unable to open file " + rightFileName);
                success = false;
            }

            if (success)
            {
                string MenuHtml = Util.BuildHTMLForV10(xml, rightFileName, appPath);


                saveFileDialog1.FileName = lblPortal.Text + "PortalBanner" + fileExtension;
                if (saveFileDialog1.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                string SavedMenuFile = Util.GetPathFromFn(saveFileDialog1.FileName) + lblPortal.Text + "PortalBanner" + fileExtension;
                File.WriteAllText(SavedMenuFile, MenuHtml);
            }
        }



        /// <summary>
        /// Gets the menu and banner HTML for one role from the definition, keyed "Menu" and
        /// "Banner", and saves each through its own dialog. Cancelling the menu dialog also skips
        /// the banner. The default names are strFileName + "Menu.html" and strFileName +
        /// "Banner.html".
        /// </summary>
        public void BuildRoleHTMLApplyPermissions(string xml, string rolesXML, string strFileName, string bannerXSL, string menuXSL, string roleName)
        {
            Dictionary<string, string> returnVal = _portalDefinition.BuildRoleHTMLApplyPermissions(xml, rolesXML, strFileName, bannerXSL, menuXSL, roleName);

            saveFileDialog1.Filter = "HTML Files (*.html)|*.html";
            saveFileDialog1.FileName = strFileName + "Menu.html";
            if (saveFileDialog1.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            // As with the other builders, only the folder from the dialog is kept, and the file
            // name is forced back to the default.
            string appPath = Util.GetPathFromFn(saveFileDialog1.FileName) + strFileName + "Menu.html";
            File.WriteAllText(appPath, returnVal["Menu"]);

            //Build Banner
            saveFileDialog1.Filter = "HTML Files (*.html)|*.html";
            saveFileDialog1.FileName = strFileName + "Banner.html";
            if (saveFileDialog1.ShowDialog() != DialogResult.OK)
            {
                return;
            }


            appPath = Util.GetPathFromFn(saveFileDialog1.FileName) + strFileName + "Banner.html";
            File.WriteAllText(appPath, returnVal["Banner"]);
        }

        /// <summary>
        /// Writes a menu and banner pair for every role. The XML is deserialized into a separate
        /// object, so the form's _portalDefinition is left as it is. BuildRoleHTML may rewrite xml
        /// and portalName through ref, and it returns the banner and menu sheet paths.
        /// </summary>
        private void BuildRoleHTML(string xml, string appPath)
        {
            string portalName = lblPortal.Text;
            PortalDefinitionV10 pdfObject = PDFUtility.DeserializeObject<PortalDefinitionV10>(xml);

            Dictionary<string, string> rightXSLFilesNames = pdfObject.BuildRoleHTML(ref xml, ref portalName, appPath);
            int ArrayCounter = 0;
            string rolesPermissions;
            // arrRoleNames and arrRolePermissions are read as parallel lists by the shared
            // ArrayCounter. For portal "Sales" and role "ADM", the base name is "SalesADM", and
            // that role's permissions are wrapped in a Permissions element.
            foreach (string RoleName in pdfObject.arrRoleNames)
            {
                string strFileName = portalName + RoleName;
                rolesPermissions = String.Format("<Permissions>{0}</Permissions>", pdfObject.arrRolePermissions[ArrayCounter]);
                BuildRoleHTMLApplyPermissions(xml, rolesPermissions, strFileName, rightXSLFilesNames["Banner"], rightXSLFilesNames["Menu"], RoleName);
                ArrayCounter++;
            }
        }

        #region Form Methods
        /// <summary>
        /// Recursively collects the tree nodes chosen for export into the selectedNodes field, and
        /// records the first tab name met in tabName and tabDesc. When checkBoxExist is false,
        /// every node counts as chosen. Unchecked tabs and menus are still walked so that their
        /// checked descendants are found. ExportNode resets these fields before the walk.
        /// </summary>
        void GenerateSelectedNodeList(TreeNode parentTreeNode, Node parentElement, bool checkBoxExist)
        {
            if (parentTreeNode.Nodes != null && parentTreeNode.Nodes.Count > 0)
            {
                foreach (TreeNode node in parentTreeNode.Nodes)
                {
                    if (node.Checked || !checkBoxExist)
                    {
                        switch (node.ImageKey)
                        {
                            // Tab Node
                            case "Tab":
                                if (tabName == string.Empty)
                                {
                                    tabName = node.Text;
                                }
                                // A tab is not itself added; its children are walked with no
                                // parent element, so its menus and pages go into selectedNodes at
                                // the top level.
                                GenerateSelectedNodeList(node, null, checkBoxExist);
                                break;
                            case "Menu":

                                // The menu is cloned after its ParentNode is set. Pages found
                                // below it are attached to the clone, which is passed down as
                                // parentElement.
                                MenuNode mn = (MenuNode)Util.GetNodeByCdId<TabNode>(_portalDefinition.Tabs, node.Name);
                                mn.ParentNode = (TabNode)Util.GetNodeByCdId<TabNode>(_portalDefinition.Tabs, node.Parent.Name);
                                MenuNode newNode = (MenuNode)mn.Clone();
                                selectedNodes.Add(newNode);

                                if (tabName == string.Empty)
                                {
                                    tabName = node.Parent.Text;
                                }
                                GenerateSelectedNodeList(node, newNode, checkBoxExist);
                                break;
                            case "Page":
                                PageNode PN;
                                PN = (PageNode)Util.GetNodeByCdId<TabNode>(_portalDefinition.Tabs, node.Name);
                                // A page under a collected menu clone joins that clone's
                                // ChildNodes, and its tab name comes from two levels up. A page
                                // reached with no collected menu is added at the top level, with
                                // its ParentNode looked up from the parent tree node.
                                if (parentElement != null && parentElement is MenuNode)
                                {
                                    PN.ParentNode = parentElement;
                                    ((MenuNode)parentElement).ChildNodes.Add(PN);
                                    if (tabName == string.Empty)
                                    {
                                        tabName = node.Parent.Parent.Text;
                                    }
                                }
                                else
                                {
                                    selectedNodes.Add(PN);
                                    PN.ParentNode = Util.GetNodeByCdId<TabNode>(_portalDefinition.Tabs, node.Parent.Name);
                                    if (tabName == string.Empty)
                                    {
                                        // If the page's parent is a menu that was not selected,
                                        // the tab is the grandparent tree node. For Tab1 > MenuA >
                                        // Page1 with only Page1 checked, tabName becomes "Tab1".
                                        if (PN.ParentNode is TabNode)
                                        {
                                            tabName = node.Parent.Text;
                                        }
                                        else
                                        {
                                            tabName = node.Parent.Parent.Text;
                                        }
                                    }
                                }
                                break;

                            default:
                                break;
                        }
                        // tabDesc follows tabName after each chosen node, so both end up holding
                        // the first tab name found unless ExportNode overrides them.
                        tabDesc = tabName;
                    }
                    else if (node.ImageKey == "Tab" || node.ImageKey == "Menu")
                    {
                        GenerateSelectedNodeList(node, null, checkBoxExist);
                    }

                }
            }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Writes the selected nodes as a new definition with a single tab, and with the current
        /// permissions, to a file whose name must contain "ExportNode".
        /// </summary>
        void ExportNode()
        {
            // These fields are shared with GenerateSelectedNodeList and must be reset first, or
            // nodes from an earlier export would carry over.
            selectedNodes = new Collection<Node>();
            tabName = string.Empty;
            tabDesc = string.Empty;
            SaveDialog.Filter = "XML Files (*.xml)|*.xml";
            SaveDialog.FileName = Globals.XMLDirectory + lblPortal.Text + "ExportNode.xml";
            if (SaveDialog.ShowDialog() != DialogResult.Cancel)
            {

                string sFilePath = SaveDialog.FileName;
                // A name without "ExportNode" has its ".xml" replaced, so "C:\x\Sales.xml" becomes
                // "C:\x\SalesExportNode.xml", and a warning is shown.
                if (sFilePath.IndexOf("ExportNode") <= -1)
                {
                    sFilePath = sFilePath.Replace(".xml", "ExportNode.xml");
                    MessageBox.Show("File Name Must End In 'ExportNode.xml'. Save File Name has been Modified.", "Warning", MessageBoxButtons.OK);
                }

                GenerateSelectedNodeList(tvPortalDefinition.Nodes["Root"], null, tvPortalDefinition.CheckBoxes);
                // When the open file was itself an export, the tab name and description come from
                // the root's second child. Index 0 is where BuildTreeFromTBButtons inserts the
                // toolbar group when it creates it.
                if (_portalDefinition.StrToBool(_portalDefinition.IsExportNode))
                {
                    INode TabNode = Util.GetNodeByCdId<TabNode>(_portalDefinition.Tabs, tvPortalDefinition.Nodes[0].Nodes[1].Name);
                    tabDesc = System.Convert.ToString(TabNode.Description);
                    tabName = TabNode.Name;
                }
                PortalDefinitionV10 pdf = new PortalDefinitionV10();
                pdf.Name = Util.WrapCDATA(lblPortal.Text);
                pdf.PdfVersion = Util.PdfVersion;
                pdf.Stylesheet = null;
                pdf.HideAllTabs = null;
                pdf.HideLeftNav = null;
                TabNode finalNode = new TabNode();
                finalNode.Name = Util.WrapCDATA(tabName);
                finalNode.Description = Util.WrapCDATA(tabDesc);
                finalNode.CdId = "00000000-0000-0000-0000-000000000000";
                finalNode.ChildNodes.AddRange(selectedNodes);
                finalNode.StartPage = null;
                finalNode.MenuImageBlock = null;
                pdf.Tabs.Add(finalNode);
                // Empty start pages are set to null on the open definition's own permission
                // groups, so this also changes _portalDefinition.
                foreach (PermissionGroup p in _portalDefinition.Permissions.PermissionGroups)
                {
                    if (string.IsNullOrEmpty(p.StartPageByRole))
                        p.StartPageByRole = null;
                }
                pdf.Permissions = _portalDefinition.Permissions;

                if (Util.FileExists(sFilePath))
                {
                    // Any answer other than No overwrites the file; answering No skips the write,
                    // and the tree is still refreshed.
                    if (MessageBox.Show(sFilePath + " exists, overwrite?", "Confirm Overwrite", MessageBoxButtons.YesNo) != DialogResult.No)
                    {
                        File.WriteAllText(sFilePath, PDFUtility.SerializeObject<PortalDefinitionV10>(pdf));
                    }
                }
                else
                {
                    File.WriteAllText(sFilePath, PDFUtility.SerializeObject<PortalDefinitionV10>(pdf));
                }

                tvPortalDefinition.Refresh();
            }
        }

        /// <summary>
        /// Offers to save, then loads a portal or export file chosen by the user, and rebuilds
        /// every view from it. The rebuild runs whenever the dialog was not cancelled, even if no
        /// file name was returned.
        /// </summary>
        internal void mnuOpen_Click()
        {
            mnuSafeSaveDialog(false);
            commonDialog.FileName = string.Empty;
            commonDialog.Filter = "XML Files (*.xml)|*.xml";
            commonDialog.InitialDirectory = @"\project area\dynamicportal\bin\xml\";
            DialogResult answer = commonDialog.ShowDialog();
            if (answer != DialogResult.Cancel)
            {
                // ClearAll replaces _portalDefinition with an empty definition, so an export
                // file's tabs are added to a blank portal, not to the one that was open.
                ClearAll();
                if (commonDialog.FileName != string.Empty)
                {
                    string xml = Util.GetFileContents(commonDialog.FileName);

                    XmlDocument xd = new XmlDocument();
                    // With no resolver, LoadXml does not fetch external DTDs or entities. The
                    // document is parsed only to read its root element name.
                    xd.XmlResolver = null;
                    xd.LoadXml(xml);
                    Util.ErasePersistentURLArray();

                    // its a portal
                    if (xd.DocumentElement.Name.Equals("Portal"))
                    {
                        _portalDefinition = PDFUtility.DeserializeObject<PortalDefinitionV10>(xml);
                    }
                        // its an export node
                    else
                    {
                        TabDefinition td = PDFUtility.DeserializeObject<TabDefinition>(xml);
                        _portalDefinition.Tabs.AddRange(td.Tabs);
                        _portalDefinition.ParentPortal = string.Empty;
                        _portalDefinition.Name = string.Empty;
                    }
                }
                // The flag is true only when "ExportNode" appears past the first character of the
                // full path. mnuSave_Click and ExportNode read it later to stay in export mode.
                _portalDefinition.IsExportNode = (commonDialog.FileName.IndexOf("ExportNode") > 0).ToString();
                lblPortal.Text = _portalDefinition.Name;
                // This global chooses the Banner and Menu stylesheets used by BuildBannerHTML and
                // BuildMenuHTML on the next save.
                Globals.gStyleSheet = _portalDefinition.Stylesheet;
                // BuildTree must run first, because BuildTreeFromTBButtons looks up the "Root"
                // node that it creates.
                BuildTree();

                BuildTreeFromTBButtons();

                cmbRole.Enabled = true;
                BuildRoleTree();
                // LoadPermissionCombo selects the first role and rebuilds the role tree and the
                // grid, so the role views match the newly loaded permissions.
                LoadPermissionCombo();
                NewRole.Enabled = true;
                DeleteRole.Enabled = true;
                ViewXmlMenuItem.Enabled = true;
                ViewPermissionGridTreeMenuItem.Enabled = true;
                ViewPermissionTreeMenuItem.Enabled = true;
                viewPermissionGridTreeToolStripMenuItem.Enabled = true;
                MenuExport.Enabled = true;
                MenuImport.Enabled = true;

                Text = Title + " : " + commonDialog.FileName;

                tvPortalDefinition.ExpandAll();
                tvPortalDefinition.SelectedNode = tvPortalDefinition.Nodes[0];
                tvPortalDefinition.SelectedNode.EnsureVisible();

                MenuSave.Enabled = true;
                MenuSaveAs.Enabled = true;
                ChangeToolbarItemAccessibility(2, true);
                ChangeToolbarItemAccessibility(3, true);
                ChangeToolbarItemAccessibility(5, true);
                ChangeToolbarItemAccessibility(7, true);
                ChangeToolbarItemAccessibility(9, true);
                ChangeToolbarItemAccessibility(12, true);
                ChangeToolbarItemAccessibility(13, true);
                ChangeToolbarItemAccessibility(14, true);
                ChangeToolbarItemAccessibility(15, true);
                TextRolestartPage.Enabled = true;
                RoleGrpBox.Refresh();
                MSFlexGrid.Refresh();
                treeRoleCode.Refresh();
                tvPortalDefinition.Refresh();
                PermissionBox.Refresh();
                PortalDefinitionGroupBox.Refresh();
            }

        }

        /// <summary>
        /// Appends every role code to cmbRole, selects the first one and loads its tree, grid and
        /// start page through cmbRole_Click. With no roles, the combo is left empty and nothing is
        /// loaded.
        /// </summary>
        internal void LoadPermissionCombo()
        {

            List<string> roleCodes = _portalDefinition.Permissions.GetRoleCodes();
            foreach (string rc in roleCodes)
            {
                cmbRole.Items.Add(rc);
            }
            if (cmbRole.Items.Count > 0)
            {
                cmbRole.Text = cmbRole.Items[0].ToString();
                cmbRole_Click();
            }

        }

        internal void cmbRole_Click()
        {
            // Both a selected role and a loaded portal tree are needed; otherwise the permission
            // grid is cleared.
            if (cmbRole.Text != string.Empty && tvPortalDefinition.Nodes.Count > 0)
            {
                BuildRoleTree();

                LoadPermissionGrid();
                TextRolestartPage.Text = Util.GetRoleCodeStartPage(_portalDefinition.Permissions.PermissionGroups, cmbRole.Text);
            }
            else
            {
                ClearPermissionGrid();
            }
        }

        /// <summary>
        /// Resets the form to an empty, untitled portal: both trees, the permission grid, the role
        /// combo and the definition itself. The caption has no "*", so no save prompt follows.
        /// </summary>
        internal void ClearAll()
        {

            if (tvPortalDefinition.Nodes.Count > 0)
                tvPortalDefinition.Nodes.Clear();
            if (treeRoleCode.Nodes.Count > 0)
                treeRoleCode.Nodes.Clear();
            ClearPermissionGrid();
            _portalDefinition = new PortalDefinitionV10();
            cmbRole.Items.Clear();
            cmbRole.Text = string.Empty;
            Text = Title + " : [untitled]";
            ChangeToolbarItemAccessibility(3, false);
            ChangeToolbarItemAccessibility(5, false);
            ChangeToolbarItemAccessibility(7, false);
            ChangeToolbarItemAccessibility(8, false);
            ChangeToolbarItemAccessibility(9, false);
        }

        internal void TVPortalDefinition_DblClick()
        {
            btnProperties_Click();
        }

        #endregion

        /// <summary>
        /// Only the exact text "&lt;Visible&gt;false&lt;/Visible&gt;" is replaced, so other spacing
        /// or casing is left unchanged.
        /// </summary>
        internal string MakeAllItemsVisible(string buf)
        {
            buf = buf.Replace("<Visible>false</Visible>", "<Visible>true</Visible>");
            return buf;
        }

        /// <summary>
        /// Opens the properties dialog that fits the selected tree node. The Root node opens portal
        /// properties, and icon nodes open icon properties. Any other node is matched back to the
        /// model by CdId held in Name, or by its text when Name is empty, and the model node's type
        /// then chooses the dialog. With no selection nothing happens.
        /// </summary>
        internal void btnProperties_Click()
        {
            if (tvPortalDefinition.SelectedNode != null)
            {
                if (tvPortalDefinition.SelectedNode.Name == "Root")
                {
                    ShowPortalPropertiesDialog();
                }
                else
                {
                    if (tvPortalDefinition.SelectedNode.ImageKey == "Icon")
                    {
                        ShowIconPropertiesDialog();
                    }
                    else
                    {
                        INode tempNode = null;
                        if (tvPortalDefinition.SelectedNode.Name == "" || tvPortalDefinition.SelectedNode.Name == null)
                        {
                            tempNode = Util.GetNodeByText<TabNode>(_portalDefinition.Tabs, tvPortalDefinition.SelectedNode.Text);
                        }
                        else
                        {
                            tempNode = Util.GetNodeByCdId<TabNode>(_portalDefinition.Tabs, tvPortalDefinition.SelectedNode.Name);
                        }
                        // The types are tested in this order, and the first match chooses the
                        // dialog.
                        if (tempNode is TabNode)
                        {
                            ShowEditTabDialog();
                        }
                        else if (tempNode is MenuNode)
                        {
                            ShowEditMenuDialog();
                        }
                        else if (tempNode is PageNode)
                        {
                            ShowPagePropertiesDialog();
                        }
                        else if (tempNode is ExNode)
                        {
                            ExternalNodeDialogDTO dto = new ExternalNodeDialogDTO();
                            dto.Description = System.Convert.ToString(tempNode.Description);
                            dto.Url = ((ExNode)tempNode).Url;
                            dto.Operation = string.Empty;
                            Util.ShowExternalNodeDialog(ref dto);
                            // Changes are applied only when the dialog reports "ok", in any
                            // casing; the tree text and the model's description and URL are then
                            // updated together.
                            if (dto.Operation != null && dto.Operation.Equals("ok", System.StringComparison.OrdinalIgnoreCase))
                            {
                                tvPortalDefinition.SelectedNode.Text = dto.Description;
                                tempNode.Description = dto.Description;
                                ((ExNode)tempNode).Url = dto.Url;
                            }
                        }
                    }
                }
            }
        }
    }
}
