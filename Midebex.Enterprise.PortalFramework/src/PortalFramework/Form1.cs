/*
 * Edits a portal definition held in _portalDefinition and mirrored in two tree views:
 * tvPortalDefinition shows the tabs, menus, pages, external nodes and toolbar buttons, and
 * treeRoleCode with the grid MSFlexGrid shows role permissions. Tree nodes are linked back to
 * definition objects by their Name, which holds the object's CdId, while ImageKey ("Tab", "Menu",
 * "Icon", "ToolBar", "InsertNodes") tells the handlers what kind of node it is. Most menu and
 * toolbar handlers forward to parameterless methods of the same partial class or open dialogs
 * through the lazily created Util. Export mode turns on check boxes in the definition tree, locks
 * the permission controls and lasts until CancelExport runs. Imports and new toolbar buttons
 * change the definition object and the trees together, so the two stay in step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Midebex.Enterprise.ExceptionManagement.Contracts;
using Midebex.Enterprise.Portal.Utilities;
using Application = System.Windows.Forms.Application;
using Resources = System.Resources;
using TreeView = System.Windows.Forms.TreeView;

namespace Midebex.Enterprise.PortalFramework
{
    public partial class Form1 : Form
    {
        #region PRIVATE_FORM_VARIABLES

        /// <summary>
        /// The portal being edited. mnuNew_Click assigns it here, and the export, import, XML view,
        /// properties and toolbar handlers read it, so a portal has to be in place before they run.
        /// </summary>
        private PortalDefinitionV10 _portalDefinition;
        private string _buildTagVersion;
        private string _title;
        private PDFUtility _util;
        private string tabName = string.Empty;
        private string tabDesc = string.Empty;
        private Collection<Node> selectedNodes;

        #endregion

        #region FORM CONTROLS

        private IContainer components;

        #endregion

        #region PROPERTIES

        public string BuildTagVersion
        {
            set { _buildTagVersion = value; }
            get { return _buildTagVersion; }
        }

        public string Title
        {
            set { _title = value; }
            get { return _title; }
        }

        /// <summary>
        /// Created on first access and then reused, so every dialog, file read and file write in
        /// the form goes through one PDFUtility instance.
        /// </summary>
        public PDFUtility Util
        {
            get
            {
                if (_util == null)
                {
                    _util = new PDFUtility();
                }
                return _util;
            }
        }

        /// <summary>
        /// These read-only wrappers hand the controls built by InitializeComponent to code outside
        /// the form. Each getter returns the same control instance every time, so changes made
        /// through them act on the live form.
        /// </summary>
        public OpenFileDialog commonDialog { get { return commonDialog1; } }
        public ToolStripMenuItem ViewMenuItem { get { return viewToolStripMenuItem; } }
        public ToolStripMenuItem fileMenuItem { get { return fileToolStripMenuItem; } }
        public ToolStripButton SaveToolStripButton { get { return btnSaveToolStripButton; } }
        public ToolStripMenuItem ViewXmlMenuItem { get { return viewXMLToolStripMenuItem; } }
        public SaveFileDialog SaveDialog { get { return saveFileDialog1; } }
        public ListBox IconList { get { return lstIcon; } }
        public GroupBox PermissionBox { get { return PermissionsGroupBox; } }
        public Button NewRole { get { return btnNewRole; } }
        public Button DeleteRole { get { return btnDeleteRole; } }
        public ToolStripMenuItem ViewPermissionGridTreeMenuItem { get { return viewPermissionGridToolStripMenuItem; } }
        public ToolStripMenuItem ViewPermissionTreeMenuItem { get { return viewPermissionTreeToolStripMenuItem; } }
        public ToolStripMenuItem MenuExport { get { return mnuExport; } }
        public ToolStripMenuItem MenuImport { get { return mnuImport; } }
        public ToolStripMenuItem MenuSave { get { return mnuSave; } }
        public ToolStripMenuItem MenuSaveAs { get { return mnuSaveAs; } }
        public TextBox TextRolestartPage { get { return txtRoleStartPage; } }
        public GroupBox RoleGrpBox { get { return RoleGroupBox; } }
        public GroupBox PortalDefinitionGroupBox { get { return PortalDefgroupBox; } }
        /// <summary>
        /// Each read creates a new delegate bound to tvPortalDefinition_NodeMouseClick on this
        /// form. Delegates with the same target and method compare equal, so a value read here can
        /// later be used to detach the handler.
        /// </summary>
        public TreeNodeMouseClickEventHandler TreeNodeMouseHandler
        {
            get { return tvPortalDefinition_NodeMouseClick; }
        }

        #endregion

        #region MAIN METHODS

        /// <summary>
        /// InitializeComponent builds all the controls. _portalDefinition is still null after
        /// construction.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
        }


        /// <summary>
        /// The definition group box takes half the form width; Convert.ToInt32 rounds halves to
        /// even, so a width of 1001 gives 500.5 and then 500. When the role tree is visible, the
        /// grid docks to the top at half of groupBox1's height and leaves room for the tree.
        /// Otherwise it fills the box. The view menu handlers call this with null arguments, so it
        /// must never read sender or e.
        /// </summary>
        private void Form1_Resize(object sender, EventArgs e)
        {
            PortalDefgroupBox.Width = Convert.ToInt32(Width * .5);
            if (treeRoleCode.Visible)
            {
                MSFlexGrid.Dock = DockStyle.Top;
                MSFlexGrid.Height = Convert.ToInt32(groupBox1.Height * .5);
            }
            else
            {
                MSFlexGrid.Dock = DockStyle.Fill;
                MSFlexGrid.Height = groupBox1.Height;
            }
        }

        #endregion

        #region FILE MENU

        /// <summary>
        /// mnuSafeSaveDialog runs before the new-portal dialog, while the previous definition is
        /// still in _portalDefinition. A fresh PortalDefinitionV10 is created and filled from the
        /// DTO only if ShowNewPortalDialog returns true.
        /// </summary>
        private void mnuNew_Click(object sender, EventArgs e)
        {
            mnuSafeSaveDialog(updateCaption: true);
            NewPortalDTO newPortalDto = new NewPortalDTO();
            if (Util.ShowNewPortalDialog(ref newPortalDto))
            {
                _portalDefinition = new PortalDefinitionV10();
                DefineNewPortal(newPortalDto);

                EnableToolbar();
            }

            // These view items are enabled whether or not the new-portal dialog was confirmed.
            viewPermissionGridToolStripMenuItem.Enabled = true;
            viewPermissionTreeToolStripMenuItem.Enabled = true;
            viewPermissionGridTreeToolStripMenuItem.Enabled = true;
        }
        
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Util.ShowAboutPage();
        }

        private void contentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The help file comes from an optional config item, like the release notes.
            Util.ShowHelp(Midebex.Enterprise.Portal.Utilities.ConfigFileReader.ReadNonRequiredConfigItem("PortalFramework.ResourceOverride.Help.txt"));
        }

        /// <summary>
        /// Enters node-export mode. Cancel is enabled, the grid, role tree and permission group are
        /// locked, and toolbar items are switched by position, so reordering toolBar1's items
        /// changes which buttons these lines affect. The mode lasts until the cancel button calls
        /// CancelExport.
        /// </summary>
        private void exportNodesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            btnCancelToolStripButton.Enabled = true;
            MSFlexGrid.Enabled = false;
            treeRoleCode.Enabled = false;
            PermissionsGroupBox.Enabled = false;
            toolBar1.Items[2].Enabled = true;
            toolBar1.Items[3].Enabled = false;
            toolBar1.Items[7].Enabled = false;
            toolBar1.Items[8].Enabled = false;
            toolBar1.Items[9].Enabled = false;
            toolBar1.Items[10].Enabled = false;
            toolBar1.Items[4].Enabled = true;
            // Check boxes mark the nodes chosen for export. tvPortalDefinition_Click propagates
            // these marks, and Nodes[0] requires the tree to have a root node, otherwise this
            // throws.
            tvPortalDefinition.CheckBoxes = true;
            tvPortalDefinition.Nodes[0].Checked = false;
        }

        /// <summary>
        /// The dialog gets name pairs for the tabs in the tree and the index of the current
        /// selection, or 0 when nothing is selected. Either an "ok" operation or any export index
        /// other than -1 is enough to go on to the file dialog.
        /// </summary>
        private void exportTabsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            btnCancelToolStripButton.Enabled = true;
            SaveTabDTO saveTabDto = new SaveTabDTO();
            string[,] tabChoices = GetIndexedTabsFromTreeView();
            saveTabDto.SetTabPairs(ref tabChoices);
            saveTabDto.TreeViewSelectedIdx = tvPortalDefinition.SelectedNode == null ? 0 : tvPortalDefinition.SelectedNode.Index;

            Util.ShowSaveTabDialog(ref saveTabDto);

            if (saveTabDto.Operation == "ok" || saveTabDto.ExportTabIdx != -1)
            {
                saveFileDialog1.Filter = @"XML Files (*.xml)|*.xml";
                // The default name is plain concatenation. With XMLDirectory "C:\xml\" and tab
                // "Admin" it becomes "C:\xml\AdminTabDefinition.xml", so the directory must end
                // with a separator for the file to land inside it.
                saveFileDialog1.FileName = Globals.XMLDirectory + saveTabDto.ExportTab + "TabDefinition.xml";
                if (saveFileDialog1.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                string exportFileName = saveFileDialog1.FileName;
                // The chosen folder is remembered in Globals so the next default file name starts
                // there.
                Globals.XMLDirectory = Util.GetPathFromFn(exportFileName);
                TabDefinition tempTabDefinition = new TabDefinition();
                // List.Find returns the first tab whose Name equals the chosen name exactly, so if
                // two tabs share a name only the first is exported. The tab is wrapped in a
                // one-entry TabDefinition so the file has the same shape ImportTabFromXml reads
                // back.
                tempTabDefinition.Tabs.Add(_portalDefinition.Tabs.Find(GetTabNodeByName(saveTabDto.ExportTab)));
                Util.SaveStringToFile(exportFileName, PDFUtility.SerializeObject(tempTabDefinition), true);
            }
        }

        /// <summary>
        /// The returned lambda captures itemName and compares with ==, which is an ordinal,
        /// case-sensitive match.
        /// </summary>
        private Predicate<TabNode> GetTabNodeByName(string itemName)
        {
            return (tab => tab.Name == itemName);
        }

        /// <summary>
        /// Imports the tabs defined in the given file into the given portal and rebuilds the tree.
        /// The file may hold either a tab definition or a full portal definition.
        /// </summary>
        /// <param name="currentPortal">The current portal to import the tab into.</param>
        /// <param name="fileName">The fully qualified filename where the tab is defined.</param>
        internal void ImportTabFromXml(PortalDefinitionV10 currentPortal, string fileName)
        {
            // The whole file is read into one string. That string is parsed once to check the root
            // element and deserialized again by PDFUtility.
            string xmlContainingTab = Util.GetFileContents(fileName);

            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external resources such as DTDs or entities referenced by the file
            // are not fetched while parsing.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(xmlContainingTab);

            /*
             * Users may import a full portal.xml when they actually just want to
             * import a tab definition file.  For this reason, we must verify the
             * location the <TabDefinition> node or else we will blow up.
             */
            if (xmlDoc.DocumentElement.Name.Equals("Portal"))
            {
                // Both branches append to the existing tab list without checking for duplicates.
                // Importing the same file twice adds its tabs twice, with the same CdIds.
                PortalDefinitionV10 tempPortalDefinition = PDFUtility.DeserializeObject<PortalDefinitionV10>(xmlContainingTab);
                currentPortal.Tabs.AddRange(tempPortalDefinition.Tabs);
            }
            else
            {
                TabDefinition tempTabDefinition = PDFUtility.DeserializeObject<TabDefinition>(xmlContainingTab);
                currentPortal.Tabs.AddRange(tempTabDefinition.Tabs);
            }

            // The tree and its toolbar group are rebuilt from the definition, so imported tabs
            // appear without a reload.
            BuildTree();
            BuildTreeFromTBButtons();
        }

        /// <summary>
        /// If the file dialog is cancelled, nothing is imported and the caption is left as it is.
        /// After an import, the caption gets the modified marker through SetModifiedFileIndicator.
        /// </summary>
        private void mnuImport_Click(object sender, EventArgs e)
        {
            commonDialog1.Filter = @"XML Files (*.xml)|*.xml";
            if (commonDialog1.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            ImportTabFromXml(_portalDefinition, commonDialog1.FileName);
            
            this.Text = Util.SetModifiedFileIndicator(Text);
        }

        private void releaseNotesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The release notes location comes from a config item that is not required. Whatever
            // ReadNonRequiredConfigItem returns is passed straight to ShowHelp.
            string helpUri = Midebex.Enterprise.Portal.Utilities.ConfigFileReader.ReadNonRequiredConfigItem("PortalFramework.ResourceOverride.ReleaseNotes.txt");
            Util.ShowHelp(helpUri);
        }
        #endregion

        #region VIEW MENU

        /// <summary>
        /// Save As runs the same parameterless mnuSave_Click as the Save menu and the toolbar save
        /// button.
        /// </summary>
        private void mnuSaveAs_Click(object sender, EventArgs e)
        {
            mnuSave_Click();
        }

        /// <summary>
        /// Each of the three view modes sets the visibility of the grid and role tree first and
        /// then calls Form1_Resize. The docking decision reads treeRoleCode.Visible, so it has to
        /// see the new state: both visible puts the grid in the top half, and grid-only makes it
        /// fill the box.
        /// </summary>
        private void viewPermissionGridTreeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            treeRoleCode.Visible = true;
            MSFlexGrid.Visible = true;
            Form1_Resize(null, null);
        }

        private void viewPermissionGridToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MSFlexGrid.Visible = true;
            treeRoleCode.Visible = false;
            Form1_Resize(null, null);
        }

        private void viewPermissionTreeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MSFlexGrid.Visible = false;
            treeRoleCode.Visible = true;
            Form1_Resize(null, null);
        }

        /// <summary>
        /// The XML is serialized from the in-memory definition each time, so it includes edits that
        /// have not been saved yet.
        /// </summary>
        private void viewXMLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string portalDefinitionXml = PDFUtility.SerializeObject(_portalDefinition);
            Util.ShowXmlViewer(portalDefinitionXml);
        }

        #endregion

        #region TOOLBAR METHODS

        /// <summary>
        /// Hovering over the grid enables the button whose click runs
        /// btnRemoveItemFromPermissionGroup_Click.
        /// </summary>
        private void MSFlexGrid_MouseHover(object sender, EventArgs e)
        {
            btnLeftToolStripButton.Enabled = true;
        }

        /// <summary>
        /// The toolbar handlers below forward to the same parameterless methods the menus use, so
        /// each action has one implementation.
        /// </summary>
        private void btnSaveToolStripButton_Click(object sender, EventArgs e)
        {
            mnuSave_Click();
        }

        private void btnDeleteToolStripButton_Click(object sender, EventArgs e)
        {
            btnDeleteNode_Click();
        }

        private void btnCancelToolStripButton_Click(object sender, EventArgs e)
        {
            CancelExport();
        }

        private void btnNewTabToolStripButton_Click(object sender, EventArgs e)
        {
            btnNewTab_Click();
        }

        private void btnMenuToolStripButton_Click(object sender, EventArgs e)
        {
            btnNewMenu_Click();
        }

        private void btnNewPageToolStripButton_Click(object sender, EventArgs e)
        {
            btnNewPage_Click();
        }

        private void btnExternalnodeToolStripButton_Click(object sender, EventArgs e)
        {
            btnInsertNodes_Click();
        }

        private void btnUparrowToolStripButton_Click(object sender, EventArgs e)
        {
            btnMoveItemUp_Click();
        }

        private void downArrowToolStripButton_Click(object sender, EventArgs e)
        {
            btnMoveItemDown_Click();
        }

        private void btnLeftToolStripButton_Click(object sender, EventArgs e)
        {
            btnRemoveItemFromPermissionGroup_Click();
        }

        private void btnRightToolStripButton_Click(object sender, EventArgs e)
        {
            btnAddToPermissionGroup_Click();
        }

        /// <summary>
        /// Leaving the grid re-enables toolbar items 13 and 14 by position, so this depends on
        /// toolBar1's item order.
        /// </summary>
        private void MSFlexGrid_Leave(object sender, EventArgs e)
        {
            toolBar1.Items[13].Enabled = true;
            toolBar1.Items[14].Enabled = true;
        }

        /// <summary>
        /// The drag payload is not read. The add runs against whatever is currently selected.
        /// </summary>
        private void MSFlexGrid_DragDrop(object sender, DragEventArgs e)
        {
            btnAddToPermissionGroup_Click();
        }

        private void treeRoleCode_MouseDown(object sender, MouseEventArgs e)
        {
            /*
             * Described by the following stackoverflow article,
             * http://stackoverflow.com/questions/119229/how-can-i-select-the-node-nearest-the-mouse-when-the-user-right-clicks-in-a-winf
             * 
             * Attempts to match the selected treenode with the node if the coordinates match,
             * this is done when a mouse button is pushed.
             */
            var treenode = treeRoleCode.HitTest(e.X, e.Y).Node;

            // HitTest gives a null Node when the press is on empty space. In that case the
            // previous selection is kept.
            if (treenode != null)
            {
                treeRoleCode.SelectedNode = treenode;
            }
        }

        /// <summary>
        /// The dragged node is matched in the definition tree by both Name and ImageKey, and that
        /// match is selected before the add step runs. The add step takes no arguments, so it works
        /// from the selection set here.
        /// </summary>
        private void treeRoleCode_DragDrop(object sender, DragEventArgs e)
        {
            TreeNode tn = (TreeNode)e.Data.GetData(typeof(TreeNode));
            tvPortalDefinition.SelectedNode = GetNodeByName(tn.Name, tvPortalDefinition, tn.ImageKey);

            btnAddToPermissionGroup_Click();
        }

        /// <summary>
        /// In export mode this spreads a node's check state down two levels. A checked tab expands
        /// and runs CheckforInsertNode for each direct child by index, then checks every child of
        /// each child menu that has children. A checked menu runs CheckforInsertNode for each
        /// child. Unchecking clears the same two levels directly. For example, a tab holding menu M
        /// with three pages and a page P calls CheckforInsertNode(0) and (1), and checks M's three
        /// pages.
        /// </summary>
        private void tvPortalDefinition_Click(object sender, EventArgs e)
        {
            int count;
            if (tvPortalDefinition.CheckBoxes && tvPortalDefinition.SelectedNode != null)
            {
                // The root node is always unchecked here, so it never stays marked for export.
                if (tvPortalDefinition.SelectedNode.Name == "Root")
                {
                    tvPortalDefinition.SelectedNode.Checked = false;
                    if (!tvPortalDefinition.CheckBoxes)
                    {
                        MessageBox.Show("The Root Node Cannot be Exported");
                    }
                }

                int i;
                int j;

                if (tvPortalDefinition.SelectedNode.Checked)
                {
                    // An "InsertNodes" node is unchecked at once. Because Checked is false
                    // straight after that, the message that follows is always shown.
                    if (tvPortalDefinition.SelectedNode.ImageKey == "InsertNodes")
                    {
                        tvPortalDefinition.SelectedNode.Checked = false;
                        if (!tvPortalDefinition.SelectedNode.Checked)
                        {
                            MessageBox.Show("External Nodes Cannot be Exported");
                        }
                    }
                   
                    if (tvPortalDefinition.SelectedNode.ImageKey == "Tab" && tvPortalDefinition.SelectedNode.Nodes.Count > 0)
                    {
                        tvPortalDefinition.SelectedNode.Expand();
                        i = tvPortalDefinition.SelectedNode.Index;
                        int length = tvPortalDefinition.SelectedNode.Nodes.Count;
                        for (j = 0; j < length; j++)
                        {
                            CheckforInsertNode(j);
                            if (tvPortalDefinition.SelectedNode.Nodes[j].ImageKey == "Menu" && tvPortalDefinition.SelectedNode.Nodes[j].Nodes.Count > 0)
                            {
                                tvPortalDefinition.SelectedNode.Nodes[j].Expand();
                                count = tvPortalDefinition.SelectedNode.Nodes[j].Nodes.Count;
                                int k;
                                for (k = 0; k < count; k++)
                                {
                                    tvPortalDefinition.SelectedNode.Nodes[j].Nodes[k].Checked = true;
                                }
                            }
                        }
                    }
                    else if (tvPortalDefinition.SelectedNode.ImageKey == "Menu" && tvPortalDefinition.SelectedNode.Nodes.Count > 0)
                    {
                        tvPortalDefinition.SelectedNode.Expand();
                        i = tvPortalDefinition.SelectedNode.Index;
                        int length = tvPortalDefinition.SelectedNode.Nodes.Count;
                        for (j = 0; j < length; j++)
                        {
                            CheckforInsertNode(j);
                        }
                    }
                }
                else
                {
                    // Unchecking does not go through CheckforInsertNode. It sets Checked to false
                    // on the direct children and on the children of menus, and deeper levels are
                    // left as they are.
                    if (tvPortalDefinition.SelectedNode.ImageKey == "Tab" && tvPortalDefinition.SelectedNode.Nodes.Count > 0)
                    {
                        tvPortalDefinition.SelectedNode.Expand();
                        i = tvPortalDefinition.SelectedNode.Index;
                        int length = tvPortalDefinition.SelectedNode.Nodes.Count;
                        for (j = 0; j < length; j++)
                        {
                            tvPortalDefinition.SelectedNode.Nodes[j].Checked = false;
                            if (tvPortalDefinition.SelectedNode.Nodes[j].ImageKey == "Menu" && tvPortalDefinition.SelectedNode.Nodes[j].Nodes.Count > 0)
                            {
                                tvPortalDefinition.SelectedNode.Nodes[j].Expand();
                                count = tvPortalDefinition.SelectedNode.Nodes[j].Nodes.Count;
                                int k;
                                for (k = 0; k < count; k++)
                                {
                                    tvPortalDefinition.SelectedNode.Nodes[j].Nodes[k].Checked = false;
                                }
                            }
                        }
                    }
                    else if (tvPortalDefinition.SelectedNode.ImageKey == "Menu" && tvPortalDefinition.SelectedNode.Nodes.Count > 0)
                    {
                        tvPortalDefinition.SelectedNode.Expand();
                        i = tvPortalDefinition.SelectedNode.Index;
                        int length = tvPortalDefinition.SelectedNode.Nodes.Count;
                        for (j = 0; j < length; j++)
                        {
                            tvPortalDefinition.SelectedNode.Nodes[j].Checked = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Toolbar items are enabled by position, depending on whether the selected node is the
        /// root or the "ToolBar" node. The code reads SelectedNode rather than e.Node, so the
        /// result follows the current selection and not the node being collapsed.
        /// tvPortalDefinition_BeforeExpand applies the same table.
        /// </summary>
        private void tvPortalDefinition_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            if (tvPortalDefinition.SelectedNode != null)
            {
                if (tvPortalDefinition.SelectedNode.Name == "Root")
                {
                    toolBar1.Items[3].Enabled = false;
                    toolBar1.Items[7].Enabled = true;
                    toolBar1.Items[8].Enabled = false;
                    toolBar1.Items[9].Enabled = true;
                    toolBar1.Items[10].Enabled = false;
                    toolBar1.Items[11].Enabled = false;
                }
                else if (tvPortalDefinition.SelectedNode.ImageKey == "ToolBar")
                {
                    toolBar1.Items[3].Enabled = false;
                    toolBar1.Items[7].Enabled = false;
                    toolBar1.Items[8].Enabled = false;
                    toolBar1.Items[9].Enabled = true;
                    toolBar1.Items[10].Enabled = false;
                    toolBar1.Items[11].Enabled = false;
                }
            }
        }

        /// <summary>
        /// The root opens the portal properties and an "Icon" node opens the icon properties. Any
        /// other node is looked up in the definition by its Name as CdId, and its runtime type
        /// picks the dialog. If the lookup returns null, none of the is tests match and nothing
        /// opens.
        /// </summary>
        private void btnPropertiesToolStripButton_Click(object sender, EventArgs e)
        {
            if (tvPortalDefinition.SelectedNode != null)
            {
                #region Show Portal Properties
                if (tvPortalDefinition.SelectedNode.Name == "Root")
                {
                    ShowPortalPropertiesDialog();
                }
                #endregion

                #region Show Icon Properties

                else if (tvPortalDefinition.SelectedNode.ImageKey == "Icon")
                {
                    ShowIconPropertiesDialog();
                }
                #endregion
                else if (tvPortalDefinition.SelectedNode.ImageKey != "Toolbar")
                {
                    #region Lookup Node in Collection and Show Properties 
                    INode nodeInCollection = Util.GetNodeByCdId(_portalDefinition.Tabs, tvPortalDefinition.SelectedNode.Name);

                    #region Tab Node
                    if (nodeInCollection is TabNode)
                    {
                        ShowEditTabDialog();
                    }
                    #endregion

                    #region Menu Node
                    else if (nodeInCollection is MenuNode)
                    {
                        ShowEditMenuDialog();
                    }
                    #endregion

                    #region Page Node
                    else if (nodeInCollection is PageNode)
                    {
                        ShowPagePropertiesDialog();
                    }
                    #endregion

                    #region External Node Node
                    else if (nodeInCollection is ExNode)
                    {
                        // External nodes are edited inline here. The DTO is filled from the
                        // definition object, and its Operation starts empty so only an explicit
                        // "ok" from the dialog commits the edit.
                        ExternalNodeDialogDTO lnkProp = new ExternalNodeDialogDTO
                                                            {   Description = Convert.ToString(nodeInCollection.Description),
                                                                Url = ((ExNode)nodeInCollection).Url,
                                                                Operation = string.Empty
                                                            };

                        Util.ShowExternalNodeDialog(ref lnkProp);

                        // On "ok" the tree text and the object's Description are updated together,
                        // which keeps the displayed text equal to the stored description. Any
                        // other result leaves both unchanged.
                        if (lnkProp.Operation == "ok")
                        {
                            // Update node text on TreeView
                            tvPortalDefinition.SelectedNode.Text = lnkProp.Description;

                            // Update node on tree (MenuNode, TabNode, etc.)
                            nodeInCollection.Description = lnkProp.Description;
                            ((ExNode)nodeInCollection).Url = lnkProp.Url;
                        }
                        #endregion
                    }
                }
                #endregion
            }
        }

        private void tvPortalDefinition_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            if (tvPortalDefinition.SelectedNode != null)
            {
                if (tvPortalDefinition.SelectedNode.Name == "Root")
                {
                    toolBar1.Items[3].Enabled = false;
                    toolBar1.Items[7].Enabled = true;
                    toolBar1.Items[8].Enabled = false;
                    toolBar1.Items[9].Enabled = true;
                    toolBar1.Items[10].Enabled = false;
                    toolBar1.Items[11].Enabled = false;
                }
                else if (tvPortalDefinition.SelectedNode.ImageKey == "ToolBar")
                {
                    toolBar1.Items[3].Enabled = false;
                    toolBar1.Items[7].Enabled = false;
                    toolBar1.Items[8].Enabled = false;
                    toolBar1.Items[9].Enabled = true;
                    toolBar1.Items[10].Enabled = false;
                    toolBar1.Items[11].Enabled = false;
                }
            }
        }

        /// <summary>
        /// Dropping onto the definition tree removes the dragged item from the permission group.
        /// Its match in the role tree, by Name and ImageKey, is selected first because the remove
        /// step takes no arguments. When the role tree is empty, the step is skipped and only the
        /// refreshes run.
        /// </summary>
        private void tvPortalDefinition_DragDrop(object sender, DragEventArgs e)
        {
            TreeNode tn = (TreeNode)e.Data.GetData(typeof(TreeNode));

            if (treeRoleCode.Nodes.Count > 0)
            {
                treeRoleCode.SelectedNode = GetNodeByName(tn.Name, treeRoleCode, tn.ImageKey);
                btnRemoveItemFromPermissionGroup_Click();
            }

            treeRoleCode.Refresh();
            tvPortalDefinition.Refresh();
        }

        #endregion

        #region ROLE METHODS

        /// <summary>
        /// Adding a toolbar button is allowed only when the root or the "Toolbar_Root" node is
        /// selected. The code first makes sure a "Toolbar_Root" node is the first child of the root
        /// in both trees, then opens the icon dialog. An "add" result puts a ToolbarIcon in the
        /// definition and an "Icon" node under "Toolbar_Root".
        /// </summary>
        private void btnToolBarToolStripButton_Click(object sender, EventArgs e)
        {
            if (tvPortalDefinition.SelectedNode.Name != "Root" && tvPortalDefinition.SelectedNode.Name != "Toolbar_Root")
            {
                MessageBox.Show("You can only add a Toolbar Button at the Toolbar node or at the portal root node");
                return;
            }

            string iconGuid = string.Empty;

            TreeNode insertToolBarNode = null;
            int i;
            //add TreeNode Toolbar for tvPortalDefinition
            if (tvPortalDefinition.Nodes.Count > 0)
            {
                // The Nodes[key] indexer returns null when no child has that Name. Whether or not
                // a "Tab" child is found, the new node is inserted at index 0, so the toolbar node
                // always comes before the tabs; the loop only decides which branch builds it.
                if (tvPortalDefinition.Nodes[0].Nodes[@"Toolbar_Root"] == null)
                {

                    for (i = 0; i < tvPortalDefinition.Nodes[0].Nodes.Count; i++)
                    {
                        if (tvPortalDefinition.Nodes[0].Nodes[i].ImageKey == "Tab")
                        {
                            insertToolBarNode = new TreeNode
                                                    {
                                                        ImageKey = "ToolBar",
                                                        SelectedImageKey = "ToolBar",
                                                        Name = "Toolbar_Root",
                                                        Text = @"ToolBar Buttons"
                                                    };
                            tvPortalDefinition.Nodes[0].Nodes.Insert(0, insertToolBarNode);
                            break;
                        }
                    }

                    if (insertToolBarNode == null)
                    {
                        insertToolBarNode = new TreeNode
                                                {
                                                    ImageKey = "ToolBar",
                                                    SelectedImageKey = "ToolBar",
                                                    Name = "Toolbar_Root",
                                                    Text = @"ToolBar Buttons"
                                                };
                        tvPortalDefinition.Nodes[0].Nodes.Insert(0, insertToolBarNode);
                    }

                    if (tvPortalDefinition.SelectedNode != null)
                    {
                        tvPortalDefinition.SelectedNode.Expand();
                    }
                }
            }

            //add TreeNode Toolbar for treeRoleCode
            insertToolBarNode = null;
            if (treeRoleCode.Nodes.Count > 0)
            {
                // The role tree gets the same node, but it is not inserted if a child named
                // "Toolbar_Root" or "Toolbar" already exists. If the loop breaks on that check,
                // insertToolBarNode is non-null, so the fallback below adds nothing either.
                if (treeRoleCode.Nodes[0].Nodes["Toolbar_Root"] == null && treeRoleCode.Nodes.Count > 0)
                {

                    for (i = 0; i < treeRoleCode.Nodes[0].Nodes.Count; i++)
                    {
                        if (treeRoleCode.Nodes[0].Nodes[i].ImageKey == "Tab")
                        {
                            insertToolBarNode = new TreeNode
                                                    {
                                                        ImageKey = "ToolBar",
                                                        SelectedImageKey = "ToolBar",
                                                        Name = "Toolbar_Root",
                                                        Text = @"ToolBar Buttons"
                                                    };
                            if (treeRoleCode.Nodes[0].Nodes.ContainsKey(insertToolBarNode.Name) || treeRoleCode.Nodes[0].Nodes.ContainsKey("Toolbar"))
                            {
                                break;
                            }
                            treeRoleCode.Nodes[0].Nodes.Insert(0, insertToolBarNode);
                            break;
                        }
                    }

                    if (insertToolBarNode == null)
                    {
                        insertToolBarNode = new TreeNode
                                                {
                                                    ImageKey = "ToolBar",
                                                    SelectedImageKey = "ToolBar",
                                                    Name = "Toolbar_Root",
                                                    Text = @"ToolBar Buttons"
                                                };
                        if (!treeRoleCode.Nodes[0].Nodes.ContainsKey(insertToolBarNode.Name) && !treeRoleCode.Nodes[0].Nodes.ContainsKey("Toolbar"))
                        {
                            treeRoleCode.Nodes[0].Nodes.Insert(0, insertToolBarNode);
                        }
                    }

                    if (treeRoleCode.SelectedNode != null)
                    {
                        treeRoleCode.SelectedNode.Expand();
                    }
                }
            }

            // The earlier block inserted "Toolbar_Root" whenever the definition tree had nodes, so
            // it can be looked up and expanded here.
            insertToolBarNode = tvPortalDefinition.Nodes[0].Nodes["Toolbar_Root"];
            insertToolBarNode.Expand();

            // The CdId is created before the dialog opens, so the icon's identity does not depend
            // on anything typed into it.
            iconGuid = Util.GUIDTo36ByteString();
            IconPropertiesDTO toolBarProp = new IconPropertiesDTO
                                                {
                                                    CdId = iconGuid,
                                                    ChkNewWindow = false,
                                                    TxtImageUrl = string.Empty,
                                                    TxtName = string.Empty,
                                                    TxtOnClick = string.Empty,
                                                    TxtTooltip = string.Empty,
                                                    NewWindowWithToolbar = false
                                                };

            // A snapshot array of the current icon names is passed to the dialog with the DTO.
            string[] tempbarInfo = _portalDefinition.Toolbar.GetIconNames().ToArray();
            toolBarProp.SetExistingIconNames(ref tempbarInfo);

            Util.ShowIconPropertiesDialog(ref toolBarProp);

            // Only an "add" result changes anything. Other results leave both the definition and
            // the tree untouched.
            if (toolBarProp.Operation == "add")
            {
                _portalDefinition.Toolbar.ToolbarIcons.Add(new ToolbarIcon
                {
                    CdId = toolBarProp.CdId,
                    NewWindow = toolBarProp.ChkNewWindow,
                    ImageUrl = toolBarProp.TxtImageUrl,
                    Name = toolBarProp.TxtName,
                    OnClick = toolBarProp.TxtOnClick,
                    Tooltip = toolBarProp.TxtTooltip,
                    NewWindowHasToolbar = toolBarProp.NewWindowWithToolbar
                });

                ReloadToolbarIconList();

                
                // The node's Name is the icon's CdId, which links it back to its ToolbarIcon. Text
                // shows the name the user entered.
                TreeNode tmpTreeNode = new TreeNode
                {
                    Text = toolBarProp.TxtName,
                    Name = toolBarProp.CdId,
                    ImageKey = "Icon",
                    SelectedImageKey = "Icon"
                };

                tvPortalDefinition.Nodes[0].Nodes["Toolbar_Root"].Nodes.Add(tmpTreeNode);
                tmpTreeNode.Expand();
            }
        }

        /// <summary>
        /// Every time focus leaves the text box, its text is written as the start page of the
        /// permission group for the role shown in cmbRole, even when it did not change.
        /// </summary>
        private void txtRoleStartPage_Leave(object sender, EventArgs e)
        {
            Util.SetRoleCodeStartPage(cmbRole.Text, txtRoleStartPage.Text, _portalDefinition.Permissions.PermissionGroups);
        }

        private void mnuOpen_Click(object sender, EventArgs e)
        {
            mnuOpen_Click();
        }

        /// <summary>
        /// Pressing on empty space sets SelectedNode to null. Toolbar item 3 is disabled for the
        /// toolbar node and for any node at Index 0, which covers the root and the first child of
        /// any parent. Otherwise it is enabled.
        /// </summary>
        private void tvPortalDefinition_MouseDown(object sender, MouseEventArgs e)
        {
            // Select appropriate node in tree 
            TreeViewHitTestInfo hitTestInfo = tvPortalDefinition.HitTest(e.X, e.Y);
            if (hitTestInfo != null)
            {
                tvPortalDefinition.SelectedNode = hitTestInfo.Node;
                if (tvPortalDefinition.SelectedNode != null)
                {
                    if (tvPortalDefinition.SelectedNode.Text == @"ToolBar Buttons" || tvPortalDefinition.SelectedNode.Index == 0)
                    {
                        toolBar1.Items[3].Enabled = false;
                    }
                    else
                    {
                        toolBar1.Items[3].Enabled = true;
                    }
                }
            }
            // Show Properties on Right Click
            if (e.Button == MouseButtons.Right)
            {
                TVPortalDefinition_DblClick();
            }
        }

        private void tvPortalDefinition_DoubleClick(object sender, EventArgs e)
        {
            TVPortalDefinition_DblClick();
        }
        #endregion
    }
}
