/*
 * Moves portal-wide, tab, menu and toolbar icon settings between the in-memory portal definition
 * and modal property dialogs, and keeps the tree view, permission grid and role tree in step with
 * the result. Each Show method copies model values into a DTO and hands it by reference to a Util
 * dialog call. When the dialog returns, the matching update method writes the DTO back into
 * _portalDefinition and grants or drops permissions for the roles listed in cmbRole. Most methods
 * find the model object through tvPortalDefinition.SelectedNode, whose Name holds the item's CdId,
 * so the node being edited must be selected before any of them runs. Deletion goes through
 * DeleteIcon, which removes the model entry, its permission and the tree node, and then moves the
 * selection to a neighbour.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Midebex.Enterprise.PortalFramework
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Whatever the dialog leaves in the two DTOs is written back through UpdateNodeProp. Only
        /// then is the toolbar branch rebuilt, because RefreshToolbarNode and ReloadToolbarIconList
        /// read the icon list from the updated model. UpdateNodeProp also renames the selected tree
        /// node to the portal name, so the portal node is expected to be the selection when this
        /// runs.
        /// </summary>
        internal void ShowPortalPropertiesDialog()
        {
            PortalPropertiesDTO dto = new PortalPropertiesDTO();
            dto.PortalName = _portalDefinition.Name;
            dto.PortalDisplayName = _portalDefinition.PortalDescription.Value;
            dto.DefaultPage = _portalDefinition.DefaultPage;
            dto.LogoHyperlink = _portalDefinition.LogoHyperlink;
            dto.ThemeTitle = _portalDefinition.ThemeTitle;
            dto.ThemeBarColor = _portalDefinition.ThemeBarColor;
            dto.RoleCode = _portalDefinition.RoleCodeRef;
            dto.AdvCookieControl = _portalDefinition.AdvCookieControl;
            dto.SmartCloseCaption = _portalDefinition.SmartCloseCaption;
            dto.MainStartPage = _portalDefinition.MainFrameStartPage;
            // Several model flags are kept as strings, and StrToBool turns them into the booleans
            // the dialog works with.
            dto.loadStartPage = _portalDefinition.StrToBool(_portalDefinition.LoadStartPage);
            dto.TabWidth = _portalDefinition.TabWidth;

            // The "Second" banner fields map to LinkIncludeFile and the "First" ones to
            // BannerIncludeFile. UpdateNodeProp uses the same pairing, so changing the pairing on
            // only one side would move values between the two iframes.
            dto.BanSecondIFrameURL = _portalDefinition.LinkIncludeFile.Url;
            dto.BanSecondIFrameTop = _portalDefinition.LinkIncludeFile.MarginTop;
            dto.BanSecondIFrameLeft = _portalDefinition.LinkIncludeFile.MarginLeft;
            dto.BanSecondIFrameHeight = _portalDefinition.LinkIncludeFile.Height;
            dto.BanSecondIFrameWidth = _portalDefinition.LinkIncludeFile.Width;

            dto.BanFirstIFrameURL = _portalDefinition.BannerIncludeFile.Url;
            dto.BanFirstIFrameTop = _portalDefinition.BannerIncludeFile.MarginTop;
            dto.BanFirstIFrameLeft = _portalDefinition.BannerIncludeFile.MarginLeft;
            dto.BanFirstIFrameHeight = _portalDefinition.BannerIncludeFile.Height;
            dto.BanFirstIFrameWidth = _portalDefinition.BannerIncludeFile.Width;

            dto.MenuIncludeFile = _portalDefinition.IncludeFile.Url;
            dto.MenuIncludeWidth = _portalDefinition.IncludeFile.Width;
            dto.MenuIncludeHeight = _portalDefinition.IncludeFile.Height;
            // For the menu include file, Left and Top come from MarginWidth and MarginHeight
            // rather than MarginLeft and MarginTop as for the banner files. UpdateNodeProp writes
            // them back to the same two properties.
            dto.MenuIncludeLeft = _portalDefinition.IncludeFile.MarginWidth;
            dto.MenuIncludeTop = _portalDefinition.IncludeFile.MarginHeight;
            dto.MaxSubPortals = _portalDefinition.MaxSubPortals;
            dto.WebState = _portalDefinition.StrToBool(_portalDefinition.SaveLogonData);
            dto.MultipleDomains = _portalDefinition.MultipleDomains;
            dto.LockNavigation = _portalDefinition.StrToBool(_portalDefinition.LockNavigation);
            dto.LDAP = Convert.ToBoolean(_portalDefinition.LDAP);
            dto.DNR = _portalDefinition.DynamicNoneRole;
            // DNR carries the stored text itself, while DynamicNoneRole is only a flag for whether
            // that text is non-empty: a value of "Guest" gives true, and null or "" gives false.
            dto.DynamicNoneRole = _portalDefinition.StrToBool(!string.IsNullOrEmpty(_portalDefinition.DynamicNoneRole) ? "true" : "false");
            dto.JSESSIONID = _portalDefinition.StrToBool(_portalDefinition.JSessionId);
            dto.JscriptURL = _portalDefinition.JScriptURL;
            dto.UserProfiles = _portalDefinition.StrToBool(_portalDefinition.UserProfiles);
            dto.OverrideRoleCode = _portalDefinition.StrToBool(_portalDefinition.RoleCodeOverride);
            // A portal counts as a sub-portal whenever ParentPortal is set, whatever its value.
            dto.SubPortal = _portalDefinition.ParentPortal != null ? true : false;
            dto.HideLeftNav = Convert.ToBoolean(_portalDefinition.HideLeftNav);
            dto.HideAllTabs = _portalDefinition.StrToBool(_portalDefinition.HideAllTabs);

            // When the model has no ToggleMenu object, the DTO keeps its own default for
            // ToggleMenu.
            if (_portalDefinition.ToggleMenu != null)
            {
                dto.ToggleMenu = _portalDefinition.ToggleMenu.Value;
            }

            dto.PDNIncludeVirtual = _portalDefinition.DisplayNameVirtual;
            dto.PDNIncludeFile = _portalDefinition.DisplayNameFile;
            dto.SmartClose = _portalDefinition.StrToBool(_portalDefinition.SmartClose);
            dto.ToolbarIconList = _portalDefinition.Toolbar.ToolbarIcons;
            dto.LogOffOpt = _portalDefinition.StrToBool(_portalDefinition.Toolbar.Logoff.Enabled);
            dto.RedirectUrl = _portalDefinition.Toolbar.Logoff.Url;
            dto.PrintPageOpt = _portalDefinition.StrToBool(_portalDefinition.Toolbar.Print);
            dto.BookMarkOpt = _portalDefinition.StrToBool(_portalDefinition.Toolbar.Bookmark);
            dto.RoleBase = _portalDefinition.StrToBool(_portalDefinition.Toolbar.Rolebase);
            dto.StyleSheet = _portalDefinition.Stylesheet;
            // Globals.gStyleSheet is shared with the tab editor, which ShowEditTabDialog fills
            // from it, so it is set here before the dialog opens.
            Globals.gStyleSheet = _portalDefinition.Stylesheet;
            dto.MenuWidth = _portalDefinition.MenuWidth;
            dto.MenuEnableScrolling = _portalDefinition.MenuEnableScrolling;
            dto.BannerLogoURL = _portalDefinition.BannerLogoUrl;
            dto.FloatIframe = Convert.ToBoolean(_portalDefinition.IncludeFile.FloatIFrame.ToString());
            dto.ParentPortal = _portalDefinition.ParentPortal;
            dto.OpenSubPortalFull = _portalDefinition.SubPortalOpenFull;
            dto.SubPortalFileName = _portalDefinition.SubPortalFileName;
            dto.Containers = _portalDefinition.Containers;
            dto.StartPageVal = _portalDefinition.StartPageVal;

            // The start page URL and its application exceptions travel in a separate
            // SecurityFormDTO. UpdateNodeProp writes them back to StartPageUrl and
            // StartPageApplicationExceptions.
            SecurityFormDTO Secdto = new SecurityFormDTO();
            Secdto.DestinationUrl = _portalDefinition.StartPageUrl;
            Secdto.ApplicationExceptions = _portalDefinition.StartPageApplicationExceptions;
            // Both DTOs are passed by reference, so the objects used by the next call are the ones
            // the dialog returns, not necessarily the ones built above.
            Util.ShowPortalProperitesDialog(ref dto, ref Secdto);
            UpdateNodeProp(dto, Secdto);
            RefreshToolbarNode();
            ReloadToolbarIconList();
        }

        /// <summary>
        /// Rebuilds the "Toolbar_Root" branch under the first top-level tree node from
        /// Toolbar.ToolbarIcons. With no icons the method changes nothing, so an existing branch is
        /// left in place. When the branch is missing, it is created and inserted at index 0, making
        /// it the first child of the portal node. When it exists, its children are cleared and
        /// rebuilt, and BuildRoleTree runs, which the creating path does not do.
        /// </summary>
        private void RefreshToolbarNode()
        {
            if (_portalDefinition.Toolbar.ToolbarIcons.Count > 0)
            {
                if (tvPortalDefinition.Nodes[0].Nodes["Toolbar_Root"] == null)
                {
                    TreeNode tn = new TreeNode();
                    tn.ImageKey = "ToolBar";
                    tn.SelectedImageKey = "ToolBar";
                    tn.Name = "Toolbar_Root";
                    tn.Text = "ToolBar Buttons";
                    tvPortalDefinition.Nodes[0].Nodes.Insert(0, tn);
                    foreach (ToolbarIcon item in _portalDefinition.Toolbar.ToolbarIcons)
                    {
                        // The string indexer of TreeNodeCollection looks nodes up by Name, which
                        // is set to the icon's CdId below, so two icons with the same CdId produce
                        // a single tree node.
                        if (tvPortalDefinition.Nodes[0].Nodes["Toolbar_Root"].Nodes[item.CdId] == null)
                        {
                            TreeNode t = new TreeNode();
                            t.Text = item.Name;
                            t.Name = item.CdId;
                            t.ImageKey = "Icon";
                            t.SelectedImageKey = "Icon";
                            tvPortalDefinition.Nodes[0].Nodes["Toolbar_Root"].Nodes.Add(t);
                            t.Expand();
                        }
                    }
                }
                else 
                {
                    // Clearing first lets icons removed from the model drop out of the tree.
                    // Without the clear, the duplicate check below would skip existing nodes and
                    // keep their old names.
                    tvPortalDefinition.Nodes[0].Nodes["Toolbar_Root"].Nodes.Clear();
                    foreach (ToolbarIcon item in _portalDefinition.Toolbar.ToolbarIcons)
                    {
                        if (tvPortalDefinition.Nodes[0].Nodes["Toolbar_Root"].Nodes[item.CdId] == null)
                        {
                            TreeNode t = new TreeNode();
                            t.Text = item.Name;
                            t.Name = item.CdId;
                            t.ImageKey = "Icon";
                            t.SelectedImageKey = "Icon";
                            tvPortalDefinition.Nodes[0].Nodes["Toolbar_Root"].Nodes.Add(t);
                            t.Expand();
                        }
                    }
                    BuildRoleTree();
                }
            }
        }

        /// <summary>
        /// The selected tree node's Name is taken as an icon CdId. A match opens the dialog in
        /// "update" mode with the icon's values, and no match opens a blank "add" form. After the
        /// dialog, only an Operation of "add" or "delete" changes anything here. "add" stores the
        /// icon through Toolbar.UpdateIcon and renames the selected node. "delete" goes through
        /// DeleteIcon for the role shown in cmbRole.
        /// </summary>
        internal void ShowIconPropertiesDialog()
        {
            ToolbarIcon TI = _portalDefinition.Toolbar.GetToolbarIcon(tvPortalDefinition.SelectedNode.Name);
            IconPropertiesDTO dto;

            if (TI != null)
            {
                dto = new IconPropertiesDTO();
                dto.TxtName = TI.Name;
                dto.TxtImageUrl = TI.ImageUrl;
                dto.TxtTooltip = TI.Tooltip;
                dto.TxtOnClick = TI.OnClick;
                dto.ChkNewWindow = TI.NewWindow;
                dto.NewWindowWithToolbar = TI.NewWindowHasToolbar;
                dto.CdId = TI.CdId;
                dto.Operation = "update";
            }
            else
            {
                dto = new IconPropertiesDTO();
                dto.TxtName = string.Empty;
                dto.TxtImageUrl = string.Empty;
                dto.TxtTooltip = string.Empty;
                dto.TxtOnClick = string.Empty;
                dto.ChkNewWindow = false;
                dto.NewWindowWithToolbar = false;
                // A new CdId is generated before the dialog opens, so the icon already has its
                // identifier when it is stored after an "add".
                dto.CdId = Util.GUIDTo36ByteString();
                dto.Operation = "add";
            }

            // The current icon names are handed to the DTO by reference, so the dialog has them
            // while it is open.
            string[] eiArr = _portalDefinition.Toolbar.GetIconNames().ToArray();

            dto.SetExistingIconNames(ref eiArr);

            Util.ShowIconPropertiesDialog(ref dto);

            if (dto.Operation == "add")
            {
                // Only the node's Text is set here. Its Name stays as it was and is not changed to
                // the new CdId.
                tvPortalDefinition.SelectedNode.Text = dto.TxtName;
                ToolbarIcon TI1 = new ToolbarIcon();
                TI1.Name = dto.TxtName;
                TI1.CdId = dto.CdId;
                TI1.ImageUrl = dto.TxtImageUrl;
                TI1.OnClick = dto.TxtOnClick;
                TI1.Tooltip = dto.TxtTooltip;
                TI1.NewWindow = dto.ChkNewWindow;
                TI1.NewWindowHasToolbar = dto.NewWindowWithToolbar;
                // The icon is rebuilt field by field from the DTO and passed to UpdateIcon, and
                // BuildRoleTree runs after the model has changed.
                _portalDefinition.Toolbar.UpdateIcon(TI1);

                BuildRoleTree();
            }
            else if (dto.Operation == "delete")
            {
                DeleteIcon(tvPortalDefinition.SelectedNode.Name, cmbRole.Text);
            }
        }

        /// <summary>
        /// Finds the permission grid row whose second column equals the node's CdId, ignoring case.
        /// It replaces that cell with a readable description, and replaces the stored permission
        /// for the role in cmbRole with a new one. The category is the runtime type name without
        /// "Node", and its first letter is the permission type. For example, a MenuNode named
        /// "Reports" with description "Sales" gives "Menu Reports (Sales)" and type "M". Only the
        /// first matching row is changed, and with no match nothing is touched.
        /// </summary>
        internal void UpdateDescriptionInPermissionGrid(INode node, string Description)
        {
            string lCategory = node.GetType().Name.Replace("Node", "");
            string screampingcategory = lCategory.Substring(0, 1);

            foreach (DataGridViewRow dr in MSFlexGrid.Rows)
            {
                if ((MSFlexGrid != null) && (dr.Cells[1] != null) && (dr.Cells[1].Value != null) && (string.Equals(dr.Cells[1].Value.ToString(), node.CdId, StringComparison.OrdinalIgnoreCase)))
                {
                    string ldesc = lCategory + " " + node.Name + " (" + Description + ")";

                    dr.Cells[1].Value = ldesc;
                    // Removing and then re-adding replaces the stored description for this CdId
                    // under the current role.
                    _portalDefinition.Permissions.RemovePermission(cmbRole.Text, node.CdId);
                    _portalDefinition.Permissions.AddPermission(cmbRole.Text, node.CdId, ldesc, screampingcategory);
                    break;
                }
            }
        }

        /// <summary>
        /// Flattens a grid cell position into one index, computed as row times column count plus
        /// column. With 4 columns, row 2 and column 3 give 2 * 4 + 3 = 11.
        /// </summary>
        internal long faIndex(int row, int col)
        {
            return (long)((long)(row * this.MSFlexGrid.Columns.Count) + col);
        }

        /// <summary>
        /// Removes the icon from the toolbar model first, then the permissions for Role, the model
        /// entries and the tree node. Finally it reloads the permission grid, rebuilds the role
        /// tree and marks the title modified. The middle steps read SelectedNode's Name, Text and
        /// Parent, so SelectedNode.Remove must stay after them.
        /// </summary>
        public void DeleteIcon(string key, string Role)
        {
            _portalDefinition.Toolbar.DeleteIcon(key);
            // The node before the deleted one is kept so the tree can select it once the deleted
            // node has been removed; the first node among its siblings falls back to the root.
            TreeNode lastselectednode = tvPortalDefinition.SelectedNode.PrevNode;
            // For a node whose parent is named "ToolBar Buttons" (compared without case), the
            // resource id is read before the removal so that its permission for Role can be
            // dropped with it.
            if (tvPortalDefinition.SelectedNode.Parent.Name.Equals("ToolBar Buttons", StringComparison.OrdinalIgnoreCase))
            {
                string resourceid = tvPortalDefinition.SelectedNode.Name;
                tvPortalDefinition.Nodes.RemoveAt(tvPortalDefinition.SelectedNode.Index);
                _portalDefinition.Permissions.RemovePermission(Role, resourceid);
            }
            // An empty key marks an external link node, which is found by its text under the
            // parent node's text. Any other key leads to DeletePropertyNodes, which removes model
            // entries by the tree nodes' Names.
            if (string.IsNullOrEmpty(key))
            {
                RemoveExternalNodeFromCollection(tvPortalDefinition.SelectedNode.Text, tvPortalDefinition.SelectedNode.Parent.Text);
            }
            else
            {
                DeletePropertyNodes(tvPortalDefinition.SelectedNode);
            }
            // This runs for every deleted node, whatever its parent, using the node's Name as the
            // resource id.
            _portalDefinition.Permissions.RemovePermission(Role, tvPortalDefinition.SelectedNode.Name);
            tvPortalDefinition.SelectedNode.Remove();
            LoadPermissionGrid();
            BuildRoleTree();
            this.Text = Util.SetModifiedFileIndicator(this.Text);
            tvPortalDefinition.Refresh();
            if (lastselectednode != null)
            {
                tvPortalDefinition.SelectedNode = lastselectednode;
            }
            else
            {
                tvPortalDefinition.SelectedNode = tvPortalDefinition.Nodes[0];
            }
            // The click handler is called directly with the new selection, so the form responds to
            // it as it would to a click.
            tvPortalDefinition_NodeClick(tvPortalDefinition.SelectedNode);
        }

        /// <summary>
        /// Removes the model entry for a tree node after recursing into its child nodes, so nested
        /// entries go before the entry that contains them. Each tree node's Name serves as the CdId
        /// key.
        /// </summary>
        internal void DeletePropertyNodes(TreeNode thisnode)
        {
            for (int i = 0; i < thisnode.Nodes.Count - 1; i++)
            {
                DeletePropertyNodes(thisnode.Nodes[i]);
            }
            RemoveNodePropFromCollection(thisnode.Name);
        }

        /// <summary>
        /// Removes one external link from the tab whose Name equals parent, matching the ExNode by
        /// Description with an ordinal, case-sensitive comparison. The break ends the inner loop
        /// right after the removal, before its enumerator moves on over the changed collection.
        /// Other tabs are still scanned.
        /// </summary>
        private void RemoveExternalNodeFromCollection(string key, string parent)
        {
            if (_portalDefinition.Tabs.Count > 0)
            {
                foreach (TabNode tab in _portalDefinition.Tabs)
                {
                    if (tab.ChildNodes.Count > 0)
                    {
                        foreach (Node childNode in tab.ChildNodes)
                        {
                            if (childNode is ExNode && childNode.Description.Equals(key) && tab.Name.Equals(parent))
                            {
                                tab.ChildNodes.Remove(childNode);
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Searches three levels for the CdId: top-level tabs first, then each tab's direct
        /// children, then the children of any MenuNode among them. A tab match is removed from Tabs
        /// and ends the search. Otherwise at most one child is removed per tab, and each break
        /// leaves the inner loop straight after a removal, so enumeration does not continue over
        /// the changed list. With no tabs, the method does nothing.
        /// </summary>
        private void RemoveNodePropFromCollection(string key)
        {
            if (_portalDefinition.Tabs.Count > 0)
            {
                var tabnode = _portalDefinition.Tabs.Find(GetTabNodeByCdId(key));
                if (tabnode != null)
                {
                    _portalDefinition.Tabs.Remove(tabnode);
                }
                else
                {
                    foreach (TabNode tab in _portalDefinition.Tabs)
                    {
                        if (tab.ChildNodes.Count > 0)
                        {
                            foreach (Node childNode in tab.ChildNodes)
                            {
                                if (childNode is MenuNode)
                                {
                                    MenuNode mn = (MenuNode)childNode;

                                    if (mn.CdId == key)
                                    {
                                        tab.ChildNodes.Remove(mn);
                                        break;
                                    }
                                    else
                                    {
                                        var page = mn.ChildNodes.Find(GetNodeByCdId(key));
                                        if (page != null)
                                        {
                                            mn.ChildNodes.Remove(page);
                                            break;
                                        }
                                    }
                                }
                                else if (childNode.CdId == key)
                                {
                                    tab.ChildNodes.Remove(childNode);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a Find predicate that compares CdId with the captured key using ordinal,
        /// case-sensitive string equality. The typed variants below do the same for their own node
        /// classes.
        /// </summary>
        private Predicate<Node> GetNodeByCdId(string key)
        {
            return (node) => { return node.CdId == key; };
        }

        private Predicate<ExNode> GetExNodeByCdId(string key)
        {
            return (node) =>
            {
                return node.CdId == key;
            };
        }

        private Predicate<TabNode> GetTabNodeByCdId(string key)
        {
            return (node) =>
            {
                return node.CdId == key;
            };
        }

        private Predicate<MenuNode> GetMenuNodeByCdId(string key)
        {
            return (node) =>
            {
                return node.CdId == key;
            };
        }

        private Predicate<PageNode> GetPageNodeByCdId(string key)
        {
            return (node) =>
            {
                return node.CdId == key;
            };
        }

        /// <summary>
        /// Writes the dialog results back into _portalDefinition. Booleans that the model keeps as
        /// strings are stored with bool.ToString, which gives "True" or "False". JScriptURL and
        /// MenuEnableScrolling become null when empty. The selected tree node is renamed to the
        /// portal name, and Globals.gStyleSheet and Globals.DropDownMenus are updated alongside the
        /// model.
        /// </summary>
        internal void UpdateNodeProp(PortalPropertiesDTO portalDTO, SecurityFormDTO secDTO)
        {
            _portalDefinition.Name = portalDTO.PortalName;
            tvPortalDefinition.SelectedNode.Text = portalDTO.PortalName;
            _portalDefinition.PortalDescription.Value = portalDTO.PortalDisplayName;
            _portalDefinition.DefaultPage = portalDTO.DefaultPage;
            _portalDefinition.ParentPortal = portalDTO.ParentPortal;
            _portalDefinition.SubPortalFileName = portalDTO.SubPortalFileName;
            _portalDefinition.LogoHyperlink = portalDTO.LogoHyperlink;
            _portalDefinition.Containers = portalDTO.Containers;
            _portalDefinition.ThemeTitle = portalDTO.ThemeTitle;
            _portalDefinition.ThemeBarColor = portalDTO.ThemeBarColor;
            _portalDefinition.RoleCodeRef = portalDTO.RoleCode;
            _portalDefinition.TabWidth = portalDTO.TabWidth;
            _portalDefinition.AdvCookieControl = portalDTO.AdvCookieControl;
            _portalDefinition.SmartCloseCaption = portalDTO.SmartCloseCaption;
            _portalDefinition.MainFrameStartPage = portalDTO.MainStartPage;
            // A false value stores null rather than "False", while true stores "True". JSessionId
            // below follows the same rule.
            _portalDefinition.LoadStartPage = portalDTO.loadStartPage ? portalDTO.loadStartPage.ToString() : null;
            _portalDefinition.StartPageUrl = secDTO.DestinationUrl;
            _portalDefinition.StartPageVal = portalDTO.StartPageVal;
            _portalDefinition.StartPageApplicationExceptions = secDTO.ApplicationExceptions;
            _portalDefinition.JScriptURL = string.IsNullOrEmpty(portalDTO.JscriptURL) ? null : portalDTO.JscriptURL.ToString();

            _portalDefinition.LinkIncludeFile.Url = portalDTO.BanSecondIFrameURL;
            _portalDefinition.LinkIncludeFile.MarginTop = portalDTO.BanSecondIFrameTop;
            _portalDefinition.LinkIncludeFile.MarginLeft = portalDTO.BanSecondIFrameLeft;
            _portalDefinition.LinkIncludeFile.Height = portalDTO.BanSecondIFrameHeight;
            _portalDefinition.LinkIncludeFile.Width = portalDTO.BanSecondIFrameWidth;

            _portalDefinition.BannerIncludeFile.Url = portalDTO.BanFirstIFrameURL;
            _portalDefinition.BannerIncludeFile.MarginTop = portalDTO.BanFirstIFrameTop;
            _portalDefinition.BannerIncludeFile.MarginLeft = portalDTO.BanFirstIFrameLeft;
            _portalDefinition.BannerIncludeFile.Height = portalDTO.BanFirstIFrameHeight;
            _portalDefinition.BannerIncludeFile.Width = portalDTO.BanFirstIFrameWidth;

            _portalDefinition.IncludeFile.Url = portalDTO.MenuIncludeFile;
            _portalDefinition.IncludeFile.MarginHeight = portalDTO.MenuIncludeTop;
            _portalDefinition.IncludeFile.MarginWidth = portalDTO.MenuIncludeLeft;
            _portalDefinition.IncludeFile.Height = portalDTO.MenuIncludeHeight;
            _portalDefinition.IncludeFile.Width = portalDTO.MenuIncludeWidth;
            _portalDefinition.MaxSubPortals = portalDTO.MaxSubPortals;

            _portalDefinition.SaveLogonData = portalDTO.WebState.ToString();
            _portalDefinition.MultipleDomains = portalDTO.MultipleDomains;
            _portalDefinition.LockNavigation = portalDTO.LockNavigation.ToString();
            _portalDefinition.LDAP = Convert.ToBoolean(portalDTO.LDAP);
            _portalDefinition.DNR = portalDTO.DNR;
            // DNR is stored whatever the flag says. DynamicNoneRole gets the same text only while
            // the flag is on, and an empty string otherwise.
            _portalDefinition.DynamicNoneRole = portalDTO.DynamicNoneRole ? portalDTO.DNR : string.Empty;
            _portalDefinition.JSessionId = portalDTO.JSESSIONID ? portalDTO.JSESSIONID.ToString() : null;
            _portalDefinition.UserProfiles = portalDTO.UserProfiles.ToString();
            _portalDefinition.RoleCodeOverride = portalDTO.OverrideRoleCode.ToString();

            _portalDefinition.HideLeftNav = Convert.ToBoolean(portalDTO.HideLeftNav);
            _portalDefinition.HideAllTabs = portalDTO.HideAllTabs.ToString();
            _portalDefinition.ToggleMenu.Value = portalDTO.ToggleMenu;

            _portalDefinition.DisplayNameVirtual = portalDTO.PDNIncludeVirtual;
            _portalDefinition.DisplayNameFile = portalDTO.PDNIncludeFile;
            // DropDownMenu first receives DDMenusSelected as "True" or "False". The branches at
            // the end replace it with "all" or "selected" when either option is set, and "all"
            // takes precedence. If neither option is set, the "False" text stays and
            // Globals.DropDownMenus is left unchanged.
            _portalDefinition.DropDownMenu = portalDTO.DDMenusSelected.ToString();
            _portalDefinition.SmartClose = portalDTO.SmartClose.ToString();

            _portalDefinition.Toolbar.Logoff.Enabled = portalDTO.LogOffOpt.ToString();
            _portalDefinition.Toolbar.Print = portalDTO.PrintPageOpt.ToString();
            _portalDefinition.Toolbar.Bookmark = portalDTO.BookMarkOpt.ToString();
            _portalDefinition.Toolbar.Rolebase = portalDTO.RoleBase.ToString();
            _portalDefinition.Toolbar.Logoff.Url = portalDTO.RedirectUrl;

            _portalDefinition.Stylesheet = portalDTO.StyleSheet;
            Globals.gStyleSheet = portalDTO.StyleSheet;
            _portalDefinition.MenuWidth = portalDTO.MenuWidth;
            _portalDefinition.MenuEnableScrolling = string.IsNullOrEmpty(portalDTO.MenuEnableScrolling) ? null : portalDTO.MenuEnableScrolling.ToString();
            _portalDefinition.BannerLogoUrl = portalDTO.BannerLogoURL;
            _portalDefinition.IncludeFile.FloatIFrame = portalDTO.FloatIframe;
            _portalDefinition.ParentPortal = portalDTO.ParentPortal;
            _portalDefinition.SubPortalOpenFull = portalDTO.OpenSubPortalFull;
            _portalDefinition.SubPortalFileName = portalDTO.SubPortalFileName;
            _portalDefinition.Containers = portalDTO.Containers;

            if (portalDTO.DDMenusAll)
            {
                _portalDefinition.DropDownMenu = "all";
                Globals.DropDownMenus = "all";
            }
            else if (portalDTO.DDMenusSelected)
            {
                _portalDefinition.DropDownMenu = "selected";
                Globals.DropDownMenus = "selected";
            }
            this.Text = Util.SetModifiedFileIndicator(this.Text);
        }

        /// <summary>
        /// Opens the tab editor for the tab whose CdId is the selected node's Name. Existing
        /// per-role start pages are merged into the role list by LoadPageListBox, which returns one
        /// spare row. Only the first cmbRole.Items.Count rows are copied into the dialog's list.
        /// Changes are applied only when the dialog returns an Operation equal to "ok", compared
        /// without case.
        /// </summary>
        internal void ShowEditTabDialog()
        {
            TabNode tn = (TabNode)Util.GetNodeByCdId<TabNode>(_portalDefinition.Tabs, tvPortalDefinition.SelectedNode.Name);
            TabEditDialogDTO dto = new TabEditDialogDTO();
            dto.TabName = tn.Name;
            dto.TabDescription = tn.Description;
            dto.IncludeFile = tn.IncludeFile.Url;
            dto.LeftOffSet = tn.IncludeFile.MarginWidth;
            dto.IframeTop = tn.IncludeFile.MarginHeight;
            dto.SourceWidth = tn.IncludeFile.Width;
            dto.IframeHeight = tn.IncludeFile.Height;
            dto.DefaultStartPage = tn.StartPage;
            dto.TabMenuImageUrl = tn.MenuImageBlock;
            // A null Enabled counts as false. Otherwise its text is parsed by Convert.ToBoolean,
            // which throws a FormatException for anything other than true or false in any letter
            // case.
            dto.Enable = Convert.ToBoolean(tn.Enabled == null ? false : Convert.ToBoolean(tn.Enabled.ToString()));
            dto.TabDefault = tn.Default;
            dto.Display = Convert.ToBoolean(tn.Display);
            dto.StyleSheet = Globals.gStyleSheet;

            // The per-role start pages are written as "role==page|..." so LoadPageListBox can merge
            // them into the role list.
            string itemData = string.Join("|", tn.StartPageByRoles.Roles.Select(r => r.RoleId + "==" + r.StartPage).ToArray());

            string[,] rolesArray = LoadPageListBox(tn.CdId, itemData);

            string[,] rtArr;

            if (cmbRole.Items.Count > 0)
            {
                rtArr = new string[cmbRole.Items.Count, (3)];
                for (int i = 0; i < cmbRole.Items.Count; i++)
                {
                    rtArr[i, 0] = rolesArray[i, 0];
                    rtArr[i, 1] = rolesArray[i, 1];
                    rtArr[i, 2] = rolesArray[i, 2];
                }
                dto.SetObjRoleList(rtArr);
            }
            else
            {
                // With no roles, this array is not passed on, so the DTO's role list stays unset.
                rtArr = new string[1, 2];
            }

            Util.ShowTabEditDialog(ref dto);

            if ((dto.Operation != null) && (dto.Operation.ToLower().Equals("ok")))
            {
                UpdateTab(dto);
                //  rename node
                tvPortalDefinition.SelectedNode.Text = dto.TabName;
                UpdateDescriptionInPermissionGrid(tn, dto.TabDescription);
                this.Text = Util.SetModifiedFileIndicator(this.Text);
                // ProcessDefaults gets the tab's default flag after the tab has been updated,
                // whereas updateMenu passes false.
                ProcessDefaults(dto.TabDefault);
                BuildRoleTree();
                tvPortalDefinition.Refresh();
            }
        }

        /// <summary>
        /// Builds a role table with one row per cmbRole entry plus one extra row left null. Column
        /// 0 is "1" when Util.HasPermission allows CdID for that role, else "0". Column 1 is the
        /// role name, and column 2 is the role's default start page. For allowed roles, a parsed
        /// Pipestr row replaces column 2 when its first column matches the role name, and the last
        /// match wins. For example, an allowed role "Admin" and a parsed row ("Admin", "home.aspx")
        /// give "home.aspx", while a denied role keeps its default even if it is listed.
        /// </summary>
        internal string[,] LoadPageListBox(string CdID, string Pipestr)
        {
            string[,] objRoleArray = new string[cmbRole.Items.Count + 1, 3];
            string[,] rtArr = new string[cmbRole.Items.Count + 1, 3];

            int pipeArrUB;

            if (!string.IsNullOrEmpty(Pipestr))
            {
                // The Util result replaces the preallocated array, so its row count follows the
                // parsed entries rather than the role count.
                rtArr = (string[,])Util.BuildTabStartPageArray(Pipestr);
                // pipeArrUB is the number of parsed entries, so the loop below compares each one.
                pipeArrUB = rtArr.GetLength(0);
            }
            else
            {
                pipeArrUB = 0;
            }

            for (int i = 0; i < cmbRole.Items.Count; i++)
            {
                bool enabled = Util.HasPermission(CdID, cmbRole.Items[i].ToString(), cmbRole.Text, _portalDefinition.Permissions);
                objRoleArray[i, 1] = cmbRole.Items[i].ToString();
                objRoleArray[i, 2] = Util.GetRoleCodeStartPage(_portalDefinition.Permissions.PermissionGroups, cmbRole.Items[i].ToString());
                if (!enabled)
                {
                    objRoleArray[i, 0] = "0";
                }
                else
                {
                    objRoleArray[i, 0] = "1";
                    for (int j = 0; j < pipeArrUB; j++)
                    {
                        if (pipeArrUB > 0 && rtArr[j, 0] == objRoleArray[i, 1])
                        {
                            objRoleArray[i, 2] = rtArr[j, 1];
                        } // If
                    } // For
                }
            }
            return objRoleArray;
        }

        /// <summary>
        /// Writes the tab editor values to the TabNode found through the selected node, then
        /// applies the per-role grants. The role rows are turned into a fragment string and
        /// deserialized into StartPageByRoles, and an empty fragment leaves the existing start
        /// pages in place. A row with "1" in column 0 adds permissions through
        /// AddPermissionsFromProperties, and any other value removes the role's permission for the
        /// tab's CdId. With the empty fallback array, GetUpperBound(0) is -1, so no role is
        /// touched.
        /// </summary>
        internal void UpdateTab(TabEditDialogDTO dto)
        {
            TabNode tn = (TabNode)Util.GetNodeByCdId<TabNode>(_portalDefinition.Tabs, tvPortalDefinition.SelectedNode.Name);
            tn.Name = dto.TabName;
            tvPortalDefinition.SelectedNode.Text = dto.TabName;
            tn.Description = dto.TabDescription;
            tn.IncludeFile.Url = dto.IncludeFile;
            tn.IncludeFile.MarginHeight = dto.IframeTop;
            tn.IncludeFile.MarginWidth = dto.LeftOffSet;
            tn.IncludeFile.Height = dto.IframeHeight;
            tn.IncludeFile.Width = dto.SourceWidth;
            tn.StartPage = dto.DefaultStartPage;
            tn.MenuImageBlock = dto.TabMenuImageUrl;
            tn.Default = dto.TabDefault;
            tn.Enabled = dto.Enable;
            tn.Display = dto.Display;
            // A "~" anywhere in the name sets SplitTitle, so "Sales~North" sets it and "Sales"
            // clears it.
            if (tn.Name.IndexOf("~", 0) != -1)
            {
                tn.SplitTitle = true;
            }
            else
            {
                tn.SplitTitle = false;
            }

            // With no roles the dialog gets no role list, and none comes back.
            string[,] rolesDeniedArray = (string[,])dto.RtRoleList ?? new string[0, 3];
            string pipestr = Util.BuildTabStartPageStringFragment(rolesDeniedArray);

            if (!string.IsNullOrEmpty(pipestr))
            {
                tn.StartPageByRoles = PDFUtility.DeserializeObject<StartPageByRolesFragment>(pipestr);
            }
            // The grid row and the stored permission for the role in cmbRole get the new
            // description before the per-role grants below run.
            UpdateDescriptionInPermissionGrid(tn, tn.Description);
            for (int i = 0; i <= rolesDeniedArray.GetUpperBound(0); i++)
            {
                if (rolesDeniedArray[i, 0] == "1")
                {
                    AddPermissionsFromProperties(rolesDeniedArray[i, 1]);
                }
                else
                {
                    _portalDefinition.Permissions.RemovePermission(rolesDeniedArray[i, 1], tn.CdId);
                }
            }
            BuildRoleTree();
        }

        /// <summary>
        /// Grants the role access to the selected item and to each ancestor up to, but not
        /// including, the node named "Root", skipping any item the role already has. Ancestors are
        /// looked up in the tab collection by CdId, and the returned node's type picks the
        /// permission type and description prefix. For example, a tab named "Home" with an empty
        /// description gives type "T" and "Tab Home (No Description)", while a null description
        /// leaves the brackets empty. Nothing happens for an empty role, the root selection, or an
        /// item already in the role's group.
        /// </summary>
        internal void AddPermissionsFromProperties(string role)
        {
            string nodeType = string.Empty;
            string lDescription = string.Empty;

            if ((role != string.Empty) && (tvPortalDefinition.SelectedNode != null) && (tvPortalDefinition.SelectedNode != null) && (tvPortalDefinition.SelectedNode.Name != "Root"))
            {
                if (_portalDefinition.Permissions.ItemBelongsToPermissionGroup(role, tvPortalDefinition.SelectedNode.Name) == false)
                {
                    for (TreeNode selectednode = tvPortalDefinition.SelectedNode; selectednode.Name != "Root"; selectednode = selectednode.Parent)
                    {
                        INode n = Util.GetNodeByCdId<TabNode>(_portalDefinition.Tabs, selectednode.Name);
                        if (n != null)
                        {
                            if (n is TabNode)
                            {
                                nodeType = "T";
                                lDescription = string.Format("Tab {0} (", n.Name);
                            }
                            else if (n is MenuNode)
                            {
                                nodeType = "M";
                                lDescription = string.Format("Menu {0} (", n.Name);
                            }
                            else if (n is PageNode)
                            {
                                nodeType = "P";
                                lDescription = string.Format("Page {0} (", n.Name);
                            }
                            lDescription += (n.Description == string.Empty ? "No Description" : n.Description);
                            lDescription += ")";

                            // Only add the permission if the item is not already in the group.
                            if (_portalDefinition.Permissions.ItemBelongsToPermissionGroup(role, selectednode.Name) == false)
                            {
                                _portalDefinition.Permissions.AddPermission(role, n.CdId, lDescription, nodeType);
                                // The grid shows the permissions of the role in cmbRole only.
                                if (role == cmbRole.Text)
                                    AddPermissionToGrid(n.CdId, lDescription);
                            } // If
                        }
                    }
                    // After the ancestors are granted, the user can choose to add the selected
                    // node's children too. Because UpdateTab and updateMenu call this once per
                    // granted role, the question can be asked once for each role that did not yet
                    // have the item.
                    if (tvPortalDefinition.SelectedNode.Nodes.Count > 0)
                    {
                        if (MessageBox.Show("Would you like copy all child nodes to the permission group as well?", "Copy Children", MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            AddChildNodesToPermissionGroup(tvPortalDefinition.SelectedNode, role);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the menu editor for the menu whose CdId is the selected node's Name; the cast
        /// requires the tab collection lookup to return a MenuNode. The role list carries only the
        /// allowed flag and role name for each role, since no start-page string is passed to
        /// LoadPageListBox. Operation is preset to a blank, so changes apply only when the dialog
        /// sets it to exactly "ok". Here the comparison is case-sensitive, unlike in the tab
        /// editor.
        /// </summary>
        internal void ShowEditMenuDialog()
        {
            MenuNode mn = (MenuNode)Util.GetNodeByCdId<TabNode>(_portalDefinition.Tabs, tvPortalDefinition.SelectedNode.Name);
            MenuPropertiesDTO dto = new MenuPropertiesDTO();
            if (cmbRole.Items.Count > 0)
            {
                string[,] rolesArray = LoadPageListBox(mn.CdId, null);
                string[,] rtArr = new string[cmbRole.Items.Count, 2];
                for (int i = 0; i < cmbRole.Items.Count; i++)
                {
                    rtArr.SetValue(rolesArray[i, 0], i, 0);
                    rtArr.SetValue(rolesArray[i, 1], i, 1);
                }
                dto.SetRoleList(rtArr);
            }

            dto.MenuName = mn.Name;
            dto.MenuDescription = Convert.ToString(mn.Description);
            dto.Enable = mn.Enabled;
            dto.Expand = mn.Expanded;
            dto.Display = mn.Display;
            dto.Operation = " ";

            Util.ShowMenuEditDialog(ref dto);
            if (dto.Operation == "ok")
            {
                updateMenu(dto);
                tvPortalDefinition.SelectedNode.Text = dto.MenuName;
                UpdateDescriptionInPermissionGrid(mn, dto.MenuDescription);
                this.Text = Util.SetModifiedFileIndicator(this.Text);
                BuildRoleTree();
                tvPortalDefinition.Refresh();
            }
        }

        /// <summary>
        /// Writes the menu editor values to the MenuNode, sets SplitTitle when the name contains
        /// "~", and then grants or removes each role's access to the menu. The loop reads
        /// cmbRole.Items.Count rows from dto.RoleList, so that list must have at least one row per
        /// role in cmbRole. With no roles, the loop does not run. ProcessDefaults is called with
        /// false here, where the tab editor passes its TabDefault value.
        /// </summary>
        internal void updateMenu(MenuPropertiesDTO dto)
        {
            int i = 0;
            MenuNode mn = (MenuNode)Util.GetNodeByCdId<TabNode>(_portalDefinition.Tabs, tvPortalDefinition.SelectedNode.Name);
            mn.Name = dto.MenuName;
            tvPortalDefinition.SelectedNode.Text = dto.MenuName;
            mn.Description = dto.MenuDescription;
            mn.Enabled = dto.Enable;
            mn.Display = dto.Display;
            mn.Expanded = dto.Expand;

            string[,] rolesDeniedArray = dto.RoleList;

            UpdateDescriptionInPermissionGrid(mn, dto.MenuDescription);
            this.Text = Util.SetModifiedFileIndicator(this.Text);
            if (mn.Name.IndexOf("~", 0) != -1)
            {
                mn.SplitTitle = true;
            }
            else
            {
                mn.SplitTitle = false;
            }
            ProcessDefaults(false);

            for (i = 0; i < cmbRole.Items.Count; i++)
            {
                if (rolesDeniedArray[i, 0] == "1")
                {
                    AddPermissionsFromProperties(rolesDeniedArray[i, 1]);
                }
                else
                {
                    _portalDefinition.Permissions.RemovePermission(rolesDeniedArray[i, 1], mn.CdId);
                }
            }
        }
    }
}
