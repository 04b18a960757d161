/*
 * Keeps the "default" flag consistent among sibling tab nodes, edits a page's properties through a
 * dialog, and generates the main frameset page for portals and subportals. The tree view's
 * selected node is the shared key: its Name is looked up as a CdId in _portalDefinition.Tabs to
 * find the model node that the dialog, default and permission code read and write.
 * ShowPagePropertiesDialog fills a PageEditDialogDTO and shows it; on "ok" it calls
 * UpdatePageEdit, which copies the DTO back, and then ProcessDefaults, which reconciles defaults
 * using the flag UpdatePageEdit just stored. The two frameset builders each load a .ptl template
 * and apply a long chain of exact, case-sensitive string replacements driven by PDFSaveDTO options
 * and portal settings. They then write the result to a file chosen through a save dialog.
 */
using System;
using System.Configuration;
using System.Windows.Forms;
using System.IO;
using Midebex.Enterprise.Portal.Utilities;

namespace Midebex.Enterprise.PortalFramework
{
    public partial class Form1 : Form
    {
		#region[SubProcedures To Process Default Checkbox]
		/// <summary>
		/// Sets the selected node's Default flag from tmpChkDefault, keeping at most one default
		/// among its siblings when checked. If a group would be left with no default, one is
		/// restored. Example with siblings A, B and C where B is the default: checking C clears A,
		/// B and C and then sets C. Unchecking B clears B, finds no other default and sets A, the
		/// first sibling. The first sibling is never cleared here; when it is unchecked, it is set
		/// back to default only if no sibling holds the flag.
		/// </summary>
		internal void ProcessDefaults(bool tmpChkDefault)
        {
            //**********************************
            //Parse through all elements to see if any are set to true
            //********************

            INode tmpNode = Util.GetNodeByCdId<TabNode>(_portalDefinition.Tabs, tvPortalDefinition.SelectedNode.Name);
            // The first node among its siblings keeps a default whenever none exists in its group,
            // even when its checkbox is cleared.
            if (tvPortalDefinition.SelectedNode.PrevNode == null)
            {
                // When called from ShowPagePropertiesDialog, tmpNode.Default already holds the
                // dialog value from UpdatePageEdit, so DefaultExists below sees this node as
                // cleared when it was unchecked.
                if (tmpChkDefault == true)
                {
                    // Clearing the whole group also clears this node, so the assignment on the
                    // next line must come after it.
                    UnsetChildDefaults(tvPortalDefinition.SelectedNode.Parent);
                    tmpNode.Default = true;
                }
                else if (DefaultExists(tvPortalDefinition.SelectedNode) == false)
                {
                    //set the selected node to be the default
                    tmpNode.Default = true;
                }


            }
            else if (tmpChkDefault == true)
            {
                //*******************
                //Unset any other defaults in its group if selected as a default
                //*******************
                //Parse through the all children one at a time and false the default

                UnsetChildDefaults(tvPortalDefinition.SelectedNode.Parent);

                //set the selected node to be the default
                tmpNode.Default = true;


            }
            else if (tmpChkDefault == false)
            {

                // Cleared before calling DefaultExists so that this node does not count itself as
                // the group's remaining default.
                tmpNode.Default = false;

                // DefaultExists scans every child of the parent, including this node, so only
                // another sibling can make it return true.
                if (DefaultExists(tvPortalDefinition.SelectedNode) == false)
                {
                    //set the first node to be the new default
                    tmpNode = Util.GetNodeByCdId<TabNode>(_portalDefinition.Tabs, tvPortalDefinition.SelectedNode.Parent.FirstNode.Name);
                    // The lookup result is checked here before its flag is set.
                    if (tmpNode != null)
                    {
                        tmpNode.Default = true;
                    }

                }

            }


        }
		#endregion

		#region[Function DefaultExists To Check if Another Checkbox Within the Trees Group Has Been Set]
		/// <summary>
		/// Returns true as soon as any child of thisnode's parent, thisnode included, maps to a
		/// model node whose Default is set; otherwise it returns false. thisnode must have a
		/// parent, because a root node has a null Parent and reading FirstNode from it throws
		/// NullReferenceException.
		/// </summary>
		internal bool DefaultExists(System.Windows.Forms.TreeNode thisnode)
        {

            //if another default exists, return true, else return false

            System.Windows.Forms.TreeNode tmpNode = thisnode.Parent.FirstNode;

			// Walks the siblings in tree order through NextNode until the last one has been
			// visited.
			while (tmpNode != null)
            {
                // The toolbar root node is skipped whatever the letter case of its name, since it
                // has no tab entry to check.
                if (tmpNode.Name.Equals("Toolbar_Root",System.StringComparison.OrdinalIgnoreCase) == false)
                {
                    // Every other sibling is expected to have a matching TabNode; the Default read
                    // on the next line dereferences the lookup result.
                    INode myNode = (INode)Util.GetNodeByCdId<TabNode>(_portalDefinition.Tabs, tmpNode.Name);

                    if (myNode.Default == true)
                    {
                        myNode = null;

                        return true;
                    }

                }
                // Advances to the next sibling; after the last one this is null, which ends the
                // loop.
                tmpNode = tmpNode.NextNode;

            }



            // Reached only when no sibling holds the flag, including when the group has only the
            // toolbar root.
            return false;
        }
		#endregion

		#region[Sub To Unset Children Within A Group]
		/// <summary>
		/// Clears Default on the model node of each direct child of thisnode, skipping the toolbar
		/// root. Grandchildren are not visited, so only one group is reset. ProcessDefaults calls
		/// this with the selected node's parent before it marks a new default.
		/// </summary>
		internal void UnsetChildDefaults(System.Windows.Forms.TreeNode thisnode)
        {
            System.Windows.Forms.TreeNode tmpNode = null;

            // Starts with the first child; a node with no children leaves the loop body unrun.
            tmpNode = thisnode.FirstNode;

            while (tmpNode != null)
            {

                // Uses the same case-insensitive toolbar root check as DefaultExists.
                if (tmpNode.Name.Equals("Toolbar_Root",System.StringComparison.OrdinalIgnoreCase) == false)
                {
                    // Each non-toolbar child must resolve to a model node, since the next line
                    // writes through the result.
                    INode myNode = Util.GetNodeByCdId<TabNode>(_portalDefinition.Tabs, tmpNode.Name);
                    myNode.Default = false;
                    myNode = null;
                }
                // Moves to the next sibling until null is reached.
                tmpNode = tmpNode.NextNode;

            }


        }
		#endregion

		#region[SubProcedures To Build Portal Framework From Loaded XML]
		/// <summary>
		/// Copies the selected page's fields and its role list into a DTO, shows the edit dialog,
		/// and applies the result only when the dialog reports "ok". The selected tree node must
		/// map to a PageNode; the cast throws InvalidCastException for any other node type. Order
		/// after "ok": write the fields back, rename the tree label, update the grid description,
		/// mark the title as modified, reconcile defaults, then rebuild the role tree.
		/// </summary>
		internal void ShowPagePropertiesDialog()
        {

            //show the edit dialog
            PageEditDialogDTO dto = null;
            // Looked up by the selected tree node's Name, which serves as the node's CdId.
            PageNode tmpNode = (PageNode)Util.GetNodeByCdId<TabNode>(_portalDefinition.Tabs, tvPortalDefinition.SelectedNode.Name);

            // A fresh DTO is built on every call, so the dialog never sees values left from an
            // earlier edit.
            dto = new PageEditDialogDTO();

            // Each dialog field is paired with the PageNode property that UpdatePageEdit writes
            // back, so any new field must be added in both places.
            dto.PageName = tmpNode.Name;
            dto.Description = Convert.ToString(tmpNode.Description);
            dto.Url = tmpNode.Url;
            dto.ToolTip = Convert.ToString(tmpNode.ToolTip);
            // The dialog's WithToolBar field corresponds to the page's NewWindowHasToolbar
            // property.
            dto.WithToolBar = tmpNode.NewWindowHasToolbar;
            dto.Secure = tmpNode.Secure;

            // These flags are plain copies of the page's current settings.
            dto.NewWindow = tmpNode.NewWindow;
            dto.Enabled = tmpNode.Enabled;
            // DefaultPage carries the page's Default flag; after "ok" it is also passed on to
            // ProcessDefaults.
            dto.DefaultPage = tmpNode.Default;
            dto.Display = tmpNode.Display;
            // The dialog's PersistantPage value also decides whether UpdatePageEdit registers the
            // URL as persistent.
            dto.PersistantPage = tmpNode.Persistant;

			// loadup the form with role values.
			string[,] rolesList = this.LoadPageListBox(tmpNode.CdId, null);

            // The role grid comes from LoadPageListBox for this page's CdId. UpdatePageEdit later
            // reads the edited copy through dto.RoleList.
            dto.SetObjRoleList(rolesList);

            // need to capture roles here.
            Util.ShowPageEditDialog(ref dto);

            //next process the OK versus the others
            if (dto.Operation == "ok")
            {
                //retrieve the data from the edit form
                UpdatePageEdit(dto);
                // Only the tree label is renamed here; the tree node's Name, which serves as the
                // lookup key, is left unchanged.
                tvPortalDefinition.SelectedNode.Text = dto.PageName;
                // Refreshes the permission grid with the description that was just entered.
                UpdateDescriptionInPermissionGrid(tmpNode, dto.Description);

                // Marks the window title as modified so the user can see there are unsaved
                // changes.
                this.Text = Util.SetModifiedFileIndicator(this.Text);

                //set the defaults
                this.ProcessDefaults(dto.DefaultPage);

                // Build the Role tree on save
                this.BuildRoleTree();

                // update the tree so the view refreshes.
                tvPortalDefinition.Refresh();

            }

        }

		/// <summary>
		/// Writes the DTO back to the selected PageNode and then applies the role grid to the
		/// portal's permissions. It looks the node up again through the selected tree node, so the
		/// selection must not change between showing the dialog and calling this method.
		/// </summary>
		internal void UpdatePageEdit(PageEditDialogDTO dto)
        {
            //retrieve the actual page from the xml portal def object
            PageNode tmpNode = (PageNode)Util.GetNodeByCdId<TabNode>(_portalDefinition.Tabs, tvPortalDefinition.SelectedNode.Name);

            // Each field mirrors a copy made in ShowPagePropertiesDialog, in the same order.
            tmpNode.Name = dto.PageName;
            tmpNode.Description = dto.Description;
            tmpNode.Url = dto.Url;
            tmpNode.ToolTip = dto.ToolTip;
            // WithToolBar maps back to NewWindowHasToolbar.
            tmpNode.NewWindowHasToolbar = dto.WithToolBar;
            tmpNode.Secure = dto.Secure;

            // The remaining flags are copied straight from the dialog.
            tmpNode.NewWindow = dto.NewWindow;
            tmpNode.Enabled = dto.Enabled;
            // Default is stored as entered, before ProcessDefaults runs; this is why
            // ProcessDefaults can test the group against the new value.
            tmpNode.Default = dto.DefaultPage;
            tmpNode.Display = dto.Display;
            // The Persistant value set here is tested just below.
            tmpNode.Persistant = dto.PersistantPage;

            // capture setting updates to the RolePermissions
			string[,] roleList = dto.RoleList;

            // Only a persistent page adds its URL; clearing the flag does not remove a URL already
            // added here.
            if (tmpNode.Persistant)
            {
                // The persistent URL list is what the frameset builders count through
                // GetPersistentURLArrayLength to decide whether to route start pages through a
                // Frameset.asp page.
                Util.SetPersistentURLArray(tmpNode.Url);

            }

            //Update desciptions in permission grid. 
            string tmpText = Convert.ToString(tmpNode.Description);
            // Same grid update that ShowPagePropertiesDialog makes after this returns, using the
            // stored description.
            UpdateDescriptionInPermissionGrid(tmpNode, tmpText);

            // The list has one row per role and one extra, unfilled row (see LoadPageListBox), so
            // "<" GetUpperBound(0) handles every role. Column 0 holds "1" for granted roles, and
            // column 1 holds the role identifier.
            for (int loopcntr = 0; loopcntr < roleList.GetUpperBound(0); loopcntr++)
            {
                // Any value other than "1", including null, takes the removal branch, so every
                // role in the grid ends either granted or removed for this page.
                if (roleList[loopcntr, 0] == "1")
                {
                    // Only the role identifier is passed; the page it applies to is not an
                    // argument of this call.
                    this.AddPermissionsFromProperties(roleList[loopcntr, 1]);
                }
                else
                {
                    //Delete if permissions exist in treeview 

					this._portalDefinition.Permissions.RemovePermission(roleList[loopcntr, 1], tmpNode.CdId);
                }
            }

        }

		/// <summary>
		/// Reads an optional configuration override for a frame's stylesheet. The key is the fixed
		/// prefix, then frame, then "SPT" or "STA" for those two styles, then ".xsl"; any other
		/// styleSheet value, including different letter case, uses no suffix. Example: styleSheet
		/// "SPT" and frame "Menu" read "PortalFramework.ResourceOverride.PortalMenuSPT.xsl", while
		/// "DNAV" and "Menu" read "PortalFramework.ResourceOverride.PortalMenu.xsl".
		/// </summary>
		internal string GetStyleSheet(string styleSheet, string frame)

        {
            string frameStyle;
            switch (styleSheet)
            {
                case "SPT":
                    frameStyle = ConfigFileReader.ReadNonRequiredConfigItem("PortalFramework.ResourceOverride.Portal" + frame + "SPT.xsl");
                    break;
                case "STA":
                    frameStyle = ConfigFileReader.ReadNonRequiredConfigItem("PortalFramework.ResourceOverride.Portal" + frame + "STA.xsl");
                    break;
                default:
                    frameStyle = ConfigFileReader.ReadNonRequiredConfigItem("PortalFramework.ResourceOverride.Portal" + frame + ".xsl");
                    break;
            }

            // Returns whatever the configuration reader returns for a key that may be absent.
            return frameStyle;

        }

		/// <summary>
		/// Generates the portal's main frameset page. It picks a template from the portal and
		/// version type, picks .asp or .html, rewrites the template through string replacements,
		/// asks for a folder through saveFileDialog1 and writes the file there. Every Replace
		/// changes all exact, case-sensitive matches in the whole text, and many search strings
		/// contain text that earlier steps replace, so the order of the steps matters.
		/// </summary>
		internal void BuildPortalFramesets(PDFSaveDTO saveDTO, string appPath)
        {
            // An unmatched type combination leaves this empty, and the empty name is passed to
            // OpenPortalXSL.
            string m_strPortalMainFileName = string.Empty;
            // Every branch below assigns the extension again, so this starting value is never the
            // one used.
            string fileExtension = ".asp";
            //get the Portal Main Level File
            switch (saveDTO.PortalType + saveDTO.VersionType)
            {
                case "PortalProd":
                    m_strPortalMainFileName = "PortalMainProd.ptl";
                    break;

                case "PortalDev":
                    m_strPortalMainFileName = "PortalMainDev.ptl";
                    break;

                case "SubPortalProd":
                    m_strPortalMainFileName = "SubPortalMainProd.ptl";
                    break;

                case "SubPortalDev":
                    m_strPortalMainFileName = "SubPortalMainDev.ptl";
                    break;
            }

            // All later steps edit this one string; nothing is written until the dialog at the end
            // is confirmed.
            string m_strPortalMainText = Util.OpenPortalXSL(m_strPortalMainFileName);


            // With label "HR" the base name is "HRPortalMain". The literal suffix keeps the length
            // above zero, so the block below runs on every call.
            string fileName = lblPortal.Text + "PortalMain";
            if (fileName.Length != 0)
            {
                // Developer format writes .asp when either ASP option is set and .html otherwise;
                // all other formats write .asp.
                if (saveDTO.DeveloperFormat)
                {
                    if (saveDTO.AspVersionAllFiles || saveDTO.CreateAspStartPage)
                    {
                        fileExtension = ".asp";
                        // The global is also substituted for the template's DeveloperFileExtension
                        // token further down, so it must be set before that replacement.
                        Globals.DeveloperFileExtension = ".asp";
                        saveFileDialog1.Filter = "ASP Files (*.asp)|*.asp";
                    }
                    else
                    {
                        Globals.DeveloperFileExtension = ".html";
                        fileExtension = ".html";
                        saveFileDialog1.Filter = "HTML Files (*.html)|*.html";
                    }
                }
                else
                {
                    fileExtension = ".asp";
                    Globals.DeveloperFileExtension = ".asp";
                    saveFileDialog1.Filter = "ASP Files (*.asp)|*.asp";
                }

                // Example: "HRPortalMain" plus ".html" gives "HRPortalMain.html"; the same name is
                // offered in the save dialog.
                fileName = fileName + fileExtension;

                //
                // Handle the replacement script variables
                //
                if (!saveDTO.RoleBasedHtmlFormat)
                {
                    // This runs before lblPortal.Caption is replaced further down, because the
                    // search text contains that token and would no longer match afterwards.
                    m_strPortalMainText = m_strPortalMainText.Replace("portalHTMLFileName = \"lblPortal.Caption\" & m_LDAP_roleCode", "");
                }
                // The dropdown-menu cookie line is removed only when the portal has no dropdown
                // menu; it also depends on running before the lblPortal.Caption replacement.
                if (_portalDefinition.DropDownMenu == "none")
                {
                    m_strPortalMainText = m_strPortalMainText.Replace("Response.Cookies(\"DDMnu\") = \"lblPortal.CaptionsDDRoleCode\"", "");
                }

                // Logic to Handle Setting starting page based on role when role code is in use and dynamic start pages are defined
                string roleStartpageList = Util.BuildRoleStartPageList(this._portalDefinition.Permissions.PermissionGroups);
                // Example: label "HR" gives "HRFrameset.asp", used in both start-page branches
                // below and for the persistent frame page.
                string frameSetPage = lblPortal.Text + "Frameset.asp";
                // A nonzero count means at least one page was marked persistent, so start pages
                // are routed through the frameset page.
                int persistantUrlsCount = Util.GetPersistentURLArrayLength();

                // The two outer branches differ only in how RootNodeProps.url is filled; both
                // strip the role function when there is no role list.
                if (persistantUrlsCount > 0)
                {
                    // Every "= sTmp" in the template changes, e.g. "x = sTmp" becomes x =
                    // "HRFrameset.asp?StartPage=" + sTmp.
                    m_strPortalMainText = m_strPortalMainText.Replace("= sTmp", "= \"" + frameSetPage + "?StartPage=\" + sTmp");

                    // With no role start pages, the setStartPagebyRole function is removed
                    // fragment by fragment. Each fragment is removed everywhere it occurs, so any
                    // "End Select" or "end function" elsewhere in the template is removed too.
                    if (roleStartpageList == string.Empty)
                    {
                        // The start URL becomes the quoted frameset page itself.
                        m_strPortalMainText = m_strPortalMainText.Replace("RootNodeProps.url", "\"" + frameSetPage + "\"");
                        m_strPortalMainText = m_strPortalMainText.Replace("function setStartPagebyRole", "");
                        m_strPortalMainText = m_strPortalMainText.Replace("Dim roles", "");
                        m_strPortalMainText = m_strPortalMainText.Replace("roles = split(m_LDAP_roleCode,\"|\")", "");
                        m_strPortalMainText = m_strPortalMainText.Replace("Select Case roles(0) RoleCodeCase", "");
                        // This fragment still contains DefaultStartPage, which this branch never
                        // replaces, so it matches here.
                        m_strPortalMainText = m_strPortalMainText.Replace("Case else setStartPagebyRole = \"DefaultStartPage\"", "");
                        m_strPortalMainText = m_strPortalMainText.Replace("End Select", "");
                        m_strPortalMainText = m_strPortalMainText.Replace("end function", "");
                    }
                    else
                    {
                        // The start URL becomes the frameset page with the role function's result
                        // appended as the StartPage value.
                        m_strPortalMainText = m_strPortalMainText.Replace("RootNodeProps.url", "\"" + frameSetPage + "?StartPage=\" + setStartPagebyRole");
                        // Replacing only the RoleCodeCase token keeps the surrounding "Select Case
                        // roles(0)" so the generated cases sit inside it.
                        m_strPortalMainText = m_strPortalMainText.Replace("RoleCodeCase", roleStartpageList);
                        // Fills the case-else default of the role function with the portal's
                        // default page.
                        m_strPortalMainText = m_strPortalMainText.Replace("DefaultStartPage", _portalDefinition.DefaultPage);
                    }
                }
                else
                {
                    if (roleStartpageList == string.Empty)
                    {
                        // Without persistent URLs the start URL is the quoted default page, with
                        // no frameset in between.
                        m_strPortalMainText = m_strPortalMainText.Replace("RootNodeProps.url", "\"" + _portalDefinition.DefaultPage + "\"");
                        m_strPortalMainText = m_strPortalMainText.Replace("function setStartPagebyRole", "");
                        m_strPortalMainText = m_strPortalMainText.Replace("Dim roles", "");
                        m_strPortalMainText = m_strPortalMainText.Replace("roles = split(m_LDAP_roleCode,\"|\")", "");
                        m_strPortalMainText = m_strPortalMainText.Replace("Select Case roles(0) RoleCodeCase", "");
                        m_strPortalMainText = m_strPortalMainText.Replace("Case else setStartPagebyRole = \"DefaultStartPage\"", "");
                        m_strPortalMainText = m_strPortalMainText.Replace("End Select", "");
                        m_strPortalMainText = m_strPortalMainText.Replace("end function", "");
                    }
                    else
                    {
                        // Here the start URL is the role function's result itself, unquoted.
                        m_strPortalMainText = m_strPortalMainText.Replace("RootNodeProps.url", "setStartPagebyRole");
                        m_strPortalMainText = m_strPortalMainText.Replace("RoleCodeCase", roleStartpageList);
                        m_strPortalMainText = m_strPortalMainText.Replace("DefaultStartPage", _portalDefinition.DefaultPage);
                    }
                }


                //
                // Do the remainder of the by name replacements
                //
                m_strPortalMainText = m_strPortalMainText.Replace("RootNodeProps.tab_width", _portalDefinition.TabWidth);
                // From this point on, the label appears wherever the template used the
                // lblPortal.Caption token.
                m_strPortalMainText = m_strPortalMainText.Replace("lblPortal.Caption", lblPortal.Text);
                // Takes the extension value set above for this run.
                m_strPortalMainText = m_strPortalMainText.Replace("DeveloperFileExtension", Globals.DeveloperFileExtension);
                // An empty or null MainFrameStartPage falls back to blankhtm.htm through
                // GetMainStartPage.
                m_strPortalMainText = m_strPortalMainText.Replace("RootNodeProps.MainStart", GetMainStartPage(_portalDefinition.MainFrameStartPage));
                // STA style widens the banner row from 89 to 98 and applies the scrolling setting
                // to the Nav frame.
                if (_portalDefinition.Stylesheet == "STA")
                {
                    m_strPortalMainText = m_strPortalMainText.Replace("frameset id='Parent' name='Parent' rows='89,*'", "frameset id='Parent' name='Parent' rows='98,*'");
                    if (string.IsNullOrEmpty(_portalDefinition.MenuEnableScrolling))
                    {
                        // The default is written back into the portal definition, so it stays set
                        // after this call.
                        _portalDefinition.MenuEnableScrolling = "auto";
                    }
                    m_strPortalMainText = m_strPortalMainText.Replace("name='Nav' scrolling='auto'", $"name='Nav' scrolling='{_portalDefinition.MenuEnableScrolling}'");
                    // This turns every "173" in the template into "144". Afterwards no
                    // "cols='173,*'" remains, so the HideLeftNav and STA width replacements
                    // further down find nothing to change.
                    m_strPortalMainText = m_strPortalMainText.Replace("173", "144");
                }
                if (_portalDefinition.Stylesheet == "MYT")
                {
                    m_strPortalMainText = m_strPortalMainText.Replace("frameset id='Parent' name='Parent' rows='89,*'", "frameset id='Parent' name='Parent' rows='132,*'");
                    // For MYT only the scrolling default is stored; it is not substituted into
                    // this page.
                    if (string.IsNullOrEmpty(_portalDefinition.MenuEnableScrolling))
                    {
                        _portalDefinition.MenuEnableScrolling = "auto";
                    }
                }

                // Turning start page validation off removes its extra condition from the
                // template's check.
                if (!(_portalDefinition.StartPageVal))
                {
                    m_strPortalMainText = m_strPortalMainText.Replace("or CheckStartPage()", "");
                }

                m_strPortalMainText = m_strPortalMainText.Replace("START_PAGE_VALIDATION_URL", _portalDefinition.StartPageUrl);
                // A null exception list is replaced with an empty string before being made safe
                // for the multi-line ASP script.
                m_strPortalMainText = m_strPortalMainText.Replace("START_PAGE_VALIDATION_APPLICATION_EXCEPTIONS", Util.GetMultilineASPScriptSafeString(_portalDefinition.StartPageApplicationExceptions ?? ""));
                m_strPortalMainText = m_strPortalMainText.Replace("PORTAL_VERSION_TAG", BuildTagVersion);

                // For a single domain the document.domain assignment is removed and the
                // cross-domain flag is written as false.
                if (!(_portalDefinition.MultipleDomains))
                {
                    m_strPortalMainText = m_strPortalMainText.Replace("document.domain = '<%=m_DocDomain%>';", "");
                    m_strPortalMainText = m_strPortalMainText.Replace("var g_CrossesDomains = true;", "var g_CrossesDomains = false;");
                }

                // These settings are strings converted through StrToBool; without saved logon
                // data, the call and the web farm include are both removed.
                if (!(_portalDefinition.StrToBool(_portalDefinition.SaveLogonData)))
                {
                    m_strPortalMainText = m_strPortalMainText.Replace("Call SetUserLogonData", "");
                    m_strPortalMainText = m_strPortalMainText.Replace("<!--#Include File='includes\\XMLWebFarm.inc'-->", "");
                }

                // The LDAP logon call is removed only when the page is neither role-based HTML nor
                // LDAP-enabled.
                if ((!saveDTO.RoleBasedHtmlFormat) && (!(System.Convert.ToBoolean(_portalDefinition.LDAP))))
                {
                    m_strPortalMainText = m_strPortalMainText.Replace("GetSetUserLogonLDAP(sReturnToMain)", "");
                }

                //RoleCodeOverride
                if (_portalDefinition.StrToBool(_portalDefinition.RoleCodeOverride))
                {
                    // With an override and saved logon data, sRoleCode becomes the reference and
                    // the drop-down role suffix is emptied. Without saved logon data, the
                    // hard-coded role code gets the reference and the suffix becomes ";" plus it.
                    // Example: label "HR" and reference "ADM" turn the cookie text "HRsDDRoleCode"
                    // into "HR;ADM".
                    if (_portalDefinition.StrToBool(_portalDefinition.SaveLogonData))
                    {
                        m_strPortalMainText = m_strPortalMainText.Replace("sRoleCode", _portalDefinition.RoleCodeRef);
                        m_strPortalMainText = m_strPortalMainText.Replace("m_LDAP_roleCode = \"hardrolecode\"", "");
                        m_strPortalMainText = m_strPortalMainText.Replace("sDDRoleCode", "");
                    }
                    else
                    {
                        m_strPortalMainText = m_strPortalMainText.Replace("hardrolecode", _portalDefinition.RoleCodeRef);
                        m_strPortalMainText = m_strPortalMainText.Replace("SetLDAPRoleCode(\"sRoleCode\")", "");
                        m_strPortalMainText = m_strPortalMainText.Replace("sDDRoleCode", ";" + _portalDefinition.RoleCodeRef);
                    }
                }
                else
                {
                    // Without an override all three role-code hooks are removed.
                    m_strPortalMainText = m_strPortalMainText.Replace("SetLDAPRoleCode(\"sRoleCode\")", "");
                    m_strPortalMainText = m_strPortalMainText.Replace("m_LDAP_roleCode = \"hardrolecode\"", "");
                    m_strPortalMainText = m_strPortalMainText.Replace("sDDRoleCode", "");

                }

                // With user profiles off, the profile lookup line is removed.
                if (!(_portalDefinition.StrToBool(_portalDefinition.UserProfiles)))
                {
                    m_strPortalMainText = m_strPortalMainText.Replace("if m_LDAP_roleCode <> \"\" then GetUserProfiles()", "");
                }

                // Role-based output points the banner and menu frames at per-role HTML files named
                // from portalHTMLFileName.
                if (saveDTO.RoleBasedHtmlFormat)
                {
                    // The src replacements must come before the bare bannerSource and menuSource
                    // replacements, which would otherwise change their search text first.
                    m_strPortalMainText = m_strPortalMainText.Replace("src='<%=bannerSource%>'", "src='<%=portalHTMLFileName%>Banner.html'");
                    m_strPortalMainText = m_strPortalMainText.Replace("src='<%=menuSource%>'", "src='<%=portalHTMLFileName%>Menu.html'");
                    // Every remaining bannerSource, wherever it occurs, gets a leading apostrophe.
                    m_strPortalMainText = m_strPortalMainText.Replace("bannerSource", "'bannerSource");
                    m_strPortalMainText = m_strPortalMainText.Replace("menuSource", "'menuSource");
                }
                // If the role-based block above already ran, its src attributes are rewritten, so
                // the src replacements here find no match.
                if (saveDTO.DeveloperFormat)
                {
                    if (saveDTO.CreateAspStartPage)
                    {
                        // Frame sources point at the portal's static banner and menu files, with
                        // .html when an ASP start page is created and .asp when all files are ASP.
                        m_strPortalMainText = m_strPortalMainText.Replace("src='<%=bannerSource%>'", "src='" + lblPortal.Text + "PortalBanner.html'");
                        m_strPortalMainText = m_strPortalMainText.Replace("src='<%=menuSource%>'", "src='" + lblPortal.Text + "PortalMenu.html'");
                        m_strPortalMainText = m_strPortalMainText.Replace("bannerSource", "'bannerSource");
                        m_strPortalMainText = m_strPortalMainText.Replace("menuSource", "'menuSource");
                    }
                    else if (saveDTO.AspVersionAllFiles)
                    {
                        m_strPortalMainText = m_strPortalMainText.Replace("src='<%=bannerSource%>'", "src='" + lblPortal.Text + "PortalBanner.asp'");
                        m_strPortalMainText = m_strPortalMainText.Replace("src='<%=menuSource%>'", "src='" + lblPortal.Text + "PortalMenu.asp'");
                        m_strPortalMainText = m_strPortalMainText.Replace("bannerSource", "'bannerSource");
                        m_strPortalMainText = m_strPortalMainText.Replace("menuSource", "'menuSource");
                    }
               }

                // A null setting also takes this branch and, because concatenation treats null as
                // empty, writes a pair of empty quotes.
                if (_portalDefinition.AdvCookieControl != string.Empty)
                {
                    m_strPortalMainText = m_strPortalMainText.Replace("RootNodeProps.adv_cookie_control", "\"" + _portalDefinition.AdvCookieControl + "\"");
                }
                else
                {
                    // With no cookie control, the variable declaration that would read it is
                    // removed.
                    m_strPortalMainText = m_strPortalMainText.Replace("var arrCookieMunger = RootNodeProps.adv_cookie_control;", "");
                }

                // Hiding the left navigation collapses the menu column to zero width.
                if (System.Convert.ToBoolean(_portalDefinition.HideLeftNav))
                {
                    m_strPortalMainText = m_strPortalMainText.Replace("cols='173,*'", "cols='0,*'");
                }

                // The persistent URL count is read again from Util.
                persistantUrlsCount = Util.GetPersistentURLArrayLength();
                if (persistantUrlsCount > 0)
                {
                    // The quoted blank page in the template becomes an ASP expression for the
                    // requested start page.
                    m_strPortalMainText = m_strPortalMainText.Replace("'blankhtm.htm'", "<%=sStartPage%>");
                    if (saveDTO.CreateFrameset)
                    {
                        // The separate frameset page is built from its own template only when the
                        // save options ask for it.
                        Util.BuildPersistFramePage(frameSetPage, _portalDefinition.MultipleDomains, _portalDefinition.DefaultPage, Util.OpenPortalXSL("PortalFrameset.ptl"));
                    }
                }

                //SmartClose
                if (_portalDefinition.StrToBool(_portalDefinition.SmartClose))
                {
                    // SmartClose installs the close handler and the caption; otherwise both tokens
                    // are removed.
                    m_strPortalMainText = m_strPortalMainText.Replace("RootNodeProps.smart_close", "window.onbeforeunload = PFSWindowClose;");
                    m_strPortalMainText = m_strPortalMainText.Replace("txtCaption", _portalDefinition.SmartCloseCaption);
                }
                else
                {
                    m_strPortalMainText = m_strPortalMainText.Replace("RootNodeProps.smart_close", "");
                    m_strPortalMainText = m_strPortalMainText.Replace("txtCaption", "");
                }

                //Stylesheet
                if (_portalDefinition.Stylesheet == "SPT")
                {
                    // SPT points banner and menu at _spt pages; menu width "135" gives column 148,
                    // and any other width gives 178.
                    m_strPortalMainText = m_strPortalMainText.Replace("PortalBanner.asp?roleCd=", "PortalBanner_spt.asp?roleCd=");
                    m_strPortalMainText = m_strPortalMainText.Replace("PortalMenu.asp?InstanceID=0&roleCd=", "PortalMenu_spt.asp?InstanceID=0&roleCd=");

                    if (_portalDefinition.MenuWidth == "135")
                    {
                        m_strPortalMainText = m_strPortalMainText.Replace("cols='173,*'", "cols='148,*'");
                    }
                    else
                    {
                        m_strPortalMainText = m_strPortalMainText.Replace("cols='173,*'", "cols='178,*'");
                    }

                }
                else if (_portalDefinition.Stylesheet == "MYT")
                {
                    // MYT adds the portal name as portalId to the banner URL.
                    m_strPortalMainText = m_strPortalMainText.Replace("PortalBanner.asp?roleCd=", "PortalBanner_MYT.asp?portalId=" + _portalDefinition.Name + "&roleCd=");
                    m_strPortalMainText = m_strPortalMainText.Replace("PortalMenu.asp?InstanceID=0&portalId=" + _portalDefinition.Name + "&roleCd=", "PortalMenu_MYT.asp?InstanceID=0&roleCd=");

                    if (_portalDefinition.MenuWidth == "135")
                    {
                        m_strPortalMainText = m_strPortalMainText.Replace("cols='173,*'", "cols='148,*'");
                    }
                    else
                    {
                        m_strPortalMainText = m_strPortalMainText.Replace("cols='173,*'", "cols='178,*'");
                    }

                }
                else if (_portalDefinition.Stylesheet == "DNAV")
                {
                    m_strPortalMainText = m_strPortalMainText.Replace("PortalBanner.asp?roleCd=", "PortalBanner_dnav.asp?roleCd=");
                    m_strPortalMainText = m_strPortalMainText.Replace("PortalMenu.asp?InstanceID=0&roleCd=", "PortalMenu_dnav.asp?InstanceID=0&roleCd=");
                    // DNAV also raises the banner row from 89 to 105, and its default column width
                    // is 185.
                    m_strPortalMainText = m_strPortalMainText.Replace("rows='89,*'", "rows='105,*'");

                    if (_portalDefinition.MenuWidth == "135")
                    {
                        m_strPortalMainText = m_strPortalMainText.Replace("cols='173,*'", "cols='148,*'");
                    }
                    else
                    {
                        m_strPortalMainText = m_strPortalMainText.Replace("cols='173,*'", "cols='185,*'");
                    }


                }
                else if (_portalDefinition.Stylesheet == "STA")
                {
                    // STA has an extra "144" width; with the STA block above already applied,
                    // "cols='173,*'" is no longer present here.
                    m_strPortalMainText = m_strPortalMainText.Replace("PortalBanner.asp?roleCd=", "PortalBanner_sta.asp?roleCd=");
                    m_strPortalMainText = m_strPortalMainText.Replace("PortalMenu.asp?InstanceID=0&roleCd=", "PortalMenu_sta.asp?InstanceID=0&roleCd=");

                    if (_portalDefinition.MenuWidth == "135")
                    {
                        m_strPortalMainText = m_strPortalMainText.Replace("cols='173,*'", "cols='148,*'");
                    }
                    else if (_portalDefinition.MenuWidth == "144")
                    {
                        m_strPortalMainText = m_strPortalMainText.Replace("cols='173,*'", "cols='144,*'");
                    }
                    else
                    {
                        m_strPortalMainText = m_strPortalMainText.Replace("cols='173,*'", "cols='178,*'");
                    }
                }

                //JSessionId
                if (!(_portalDefinition.StrToBool(_portalDefinition.JSessionId)))
                {
                    // With JSESSIONID handling off, both cookie lines are removed.
                    m_strPortalMainText = m_strPortalMainText.Replace("Response.Cookies(\"JSESSIONID\") = \"\"", "");
                    m_strPortalMainText = m_strPortalMainText.Replace("Response.Cookies(\"AppCN\").Path = \"/\"", "");
                }

                //JScriptURL
                if (!string.IsNullOrEmpty(_portalDefinition.JScriptURL))
                {
                    // The JScriptURL setting replaces the empty script tag exactly as stored, so
                    // it must hold complete markup.
                    m_strPortalMainText = m_strPortalMainText.Replace("<script language=JavaScript SRC=\"\"></script>", _portalDefinition.JScriptURL);
                }
                else
                {
                    m_strPortalMainText = m_strPortalMainText.Replace("<script language=JavaScript SRC=\"\"></script>", "");
                }

                //LoadStartPage
                if (!(_portalDefinition.StrToBool(_portalDefinition.LoadStartPage)))
                {
                    // With start page loading off, both the function and its onLoad hook are
                    // removed.
                    m_strPortalMainText = m_strPortalMainText.Replace("function loadStartPage() {frames['Main'].location = StartPage;}", "");
                    m_strPortalMainText = m_strPortalMainText.Replace("onLoad='loadStartPage()'", "");
                }

                //write the output file
                saveFileDialog1.FileName = lblPortal.Text + "PortalMain" + fileExtension;
                // The dialog opens in this folder and offers the name computed above.
                saveFileDialog1.InitialDirectory = "\\project area\\dynamicportal\\web\\";
                // Cancelling writes nothing, and the template changes are simply discarded.
                if (saveFileDialog1.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }
                // Only the folder the user picked in the dialog is kept. The file name is always
                // rebuilt as the portal label plus "PortalMain" plus the extension, whatever name
                // was typed. Cancelling the dialog writes nothing.
                var parsedOut = Util.GetPathFromFn(saveFileDialog1.FileName) + lblPortal.Text + "PortalMain" + fileExtension;

                //Create the Portal Main
                
                File.WriteAllText(parsedOut, m_strPortalMainText);
            }
        }

		/// <summary>
		/// Returns mfs when it has at least one character; null or "" gives "blankhtm.htm".
		/// Example: "home.asp" returns "home.asp".
		/// </summary>
		internal string GetMainStartPage(string mfs)
        {
            if ((mfs != null) && (mfs.Length > 0))
            {
                return mfs;

            }
            else
            {
                return "blankhtm.htm";
            }
        }

		/// <summary>
		/// Builds the subportal's main page from a SubPortalMain template, in an order close to
		/// BuildPortalFramesets, with several differences. The name can come from
		/// SubPortalFileName; the user confirms overwriting an existing file; menu width uses the
		/// [MENUSIZE] token; and the file is written to the exact path chosen in SaveDialog.
		/// </summary>
		internal void BuildSubPortalFramesets(PDFSaveDTO saveDTO, string appPath)
        {
            string m_strPortalMainFileName = string.Empty;
            // "Portal" with "Prod" or "Dev" selects a subportal template; any other combination
            // leaves the name empty.
            var fileAppend = string.Concat(saveDTO.PortalType, saveDTO.VersionType);

            //get the Portal Main Level File
            switch (fileAppend)
            {
                case "PortalProd":
                    m_strPortalMainFileName = "SubPortalMainProd.ptl";
                    break;

                case "PortalDev":
                    m_strPortalMainFileName = "SubPortalMainDev.ptl";
                    break;
            }

            string m_strPortalMainText = Util.OpenPortalXSL(m_strPortalMainFileName);


            int intPosition = Util.RightMostSlashPos(this.SaveDialog.FileName);
            string fileName;


            // An empty SubPortalFileName falls back to the label plus "PortalMain".
            if (_portalDefinition.SubPortalFileName == string.Empty)
            {
                fileName = lblPortal.Text + "PortalMain";
            }
            else
            {
                fileName = _portalDefinition.SubPortalFileName;
            }

            // ASP is used for production, role-based or ASP start page output. ".asp" is added
            // only when the name does not already contain it anywhere, so "HRPortalMain" becomes
            // "HRPortalMain.asp" while "Sub.aspx" is left as is.
            if (saveDTO.ProductionFormat || saveDTO.RoleBasedHtmlFormat || saveDTO.CreateAspStartPage)
            {
                //default asp extension
                if (fileName.IndexOf(".asp", 0) == -1)
                {
                    fileName += ".asp";
                }
                // This branch does not set Globals.DeveloperFileExtension, so the
                // DeveloperFileExtension token further down gets whatever value the global already
                // holds.
                SaveDialog.Filter = "ASP Files (*.asp)|*.asp";
            }
            else
            {
                // The .html branch sets the global that the DeveloperFileExtension token later
                // uses.
                Globals.DeveloperFileExtension = ".html";
                // As above, the extension is added only when the name has none.
                if (fileName.IndexOf(".", 0) == -1)
                {
                    fileName += Globals.DeveloperFileExtension;		//setup html as default variable
                }
                SaveDialog.Filter = "HTML Files (*.html)|*.html";
            }

            // The computed name is offered in the dialog, but the user's final choice is what gets
            // written.
            SaveDialog.FileName = fileName;
            SaveDialog.InitialDirectory = "\\project area\\dynamicportal\\web\\";
            if (SaveDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            fileName = SaveDialog.FileName;
            intPosition = Util.RightMostSlashPos(SaveDialog.FileName);
            // WebPageDirectory keeps the text before the rightmost slash position of the chosen
            // path.
            Globals.WebPageDirectory = SaveDialog.FileName.Substring(0, intPosition);
            bool doSave = true;

            // Answering No skips every step below, including building the persistent frame page.
            if (Util.FileExists(SaveDialog.FileName))
            {
                if (MessageBox.Show(SaveDialog.FileName + " exists, overwrite?", "confirm Overwrite", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No)
                {
                    doSave = false;
                }
            }

            if (doSave == true)
            {
                // The same name and directory are read again from the dialog before the
                // replacements start.
                fileName = SaveDialog.FileName;
                intPosition = Util.RightMostSlashPos(SaveDialog.FileName);
                Globals.WebPageDirectory = SaveDialog.FileName.Substring(0, intPosition);
                //
                // Handle the replacement script variables
                //
                if (!saveDTO.RoleBasedHtmlFormat)
                {
                    // Removed before lblPortal.Caption is replaced below, for the same reason as
                    // in BuildPortalFramesets.
                    m_strPortalMainText = m_strPortalMainText.Replace("portalHTMLFileName = \"lblPortal.Caption\" & m_LDAP_roleCode", "");
                }
                var domainName = _portalDefinition.AdvCookieControl;
                if (!string.IsNullOrEmpty(domainName))
                {
                    var strArr = domainName.Split(Convert.ToChar(","));
                    for (int counter = 0; counter < strArr.GetLength(0); counter++)
                    {
                        if (strArr[counter].ToUpper() == "JSESSIONID")
                        {
                            break;
                        }
                    }
                }

                // These search strings have no spaces around "=", unlike BuildPortalFramesets;
                // Replace only matches text spelled exactly this way.
                if (!_portalDefinition.StrToBool(_portalDefinition.JSessionId))
                {
                    m_strPortalMainText = m_strPortalMainText.Replace("Response.Cookies(\"JSESSIONID\")=\"\"", "");
                    m_strPortalMainText = m_strPortalMainText.Replace("Response.Cookies(\"AppCN\").Path=\"/\"", "");
                }

                // A null JScriptURL takes the first branch, and String.Replace with a null new
                // value removes the tag.
                if (_portalDefinition.JScriptURL != "")
                {
                    m_strPortalMainText = m_strPortalMainText.Replace("<script language=JavaScript SRC=\"\"></script>", _portalDefinition.JScriptURL);
                }
                else
                {
                    m_strPortalMainText = m_strPortalMainText.Replace("<script language=JavaScript SRC=\"\"></script>", "");
                }

                if (_portalDefinition.DropDownMenu == "none")
                {
                    m_strPortalMainText = m_strPortalMainText.Replace("Response.Cookies(\"DDMnu\") = \"lblPortal.CaptionsDDRoleCode\"", "");
                }

                // Logic to Handle Setting starting page based on role when role code is in use and dynamic start pages are defined
                string roleStartpageList = Util.BuildRoleStartPageList(this._portalDefinition.Permissions.PermissionGroups);

                // Same removal of setStartPagebyRole as in BuildPortalFramesets when no role start
                // pages exist.
                if (roleStartpageList == "")
                {
                    m_strPortalMainText = m_strPortalMainText.Replace("RootNodeProps.url", "\"" + _portalDefinition.DefaultPage + "\"");
                    m_strPortalMainText = m_strPortalMainText.Replace("function setStartPagebyRole", "");
                    m_strPortalMainText = m_strPortalMainText.Replace("Dim roles", "");
                    m_strPortalMainText = m_strPortalMainText.Replace("roles = split(m_LDAP_roleCode,\"|\")", "");
                    m_strPortalMainText = m_strPortalMainText.Replace("Select Case roles(0) RoleCodeCase", "");
                    m_strPortalMainText = m_strPortalMainText.Replace("Case else setStartPagebyRole = \"DefaultStartPage\"", "");
                    m_strPortalMainText = m_strPortalMainText.Replace("End Select", "");
                    m_strPortalMainText = m_strPortalMainText.Replace("end function", "");
                }
                else
                {
                    // Role-based start pages are used only when saved logon data or a role
                    // override is on; otherwise the function is stripped even though a list
                    // exists.
                    if (_portalDefinition.StrToBool(_portalDefinition.SaveLogonData) || _portalDefinition.StrToBool(_portalDefinition.RoleCodeOverride))
                    {
                        // Unlike the main portal, the start URL is never routed through the
                        // frameset page here.
                        m_strPortalMainText = m_strPortalMainText.Replace("RootNodeProps.url", "setStartPagebyRole");
                        m_strPortalMainText = m_strPortalMainText.Replace("RoleCodeCase", roleStartpageList);
                        m_strPortalMainText = m_strPortalMainText.Replace("DefaultStartPage", _portalDefinition.DefaultPage);
                    }
                    else
                    {
                        m_strPortalMainText = m_strPortalMainText.Replace("RootNodeProps.url", "\"" + _portalDefinition.DefaultPage + "\"");
                        m_strPortalMainText = m_strPortalMainText.Replace("function setStartPagebyRole", "");
                        m_strPortalMainText = m_strPortalMainText.Replace("Dim roles", "");
                        m_strPortalMainText = m_strPortalMainText.Replace("roles = split(m_LDAP_roleCode,\"|\")", "");
                        m_strPortalMainText = m_strPortalMainText.Replace("Select Case roles(0) RoleCodeCase", "");
                        m_strPortalMainText = m_strPortalMainText.Replace("Case else setStartPagebyRole = \"DefaultStartPage\"", "");
                        m_strPortalMainText = m_strPortalMainText.Replace("End Select", "");
                        m_strPortalMainText = m_strPortalMainText.Replace("end function", "");
                    }
                }

                //
                // Do the remainder of the by name replacements
                //
                m_strPortalMainText = m_strPortalMainText.Replace("RootNodeProps.tab_width", _portalDefinition.TabWidth);
                // Same token replacements as the main portal, applied after the start-page block.
                m_strPortalMainText = m_strPortalMainText.Replace("lblPortal.Caption", lblPortal.Text);
                m_strPortalMainText = m_strPortalMainText.Replace("DeveloperFileExtension", Globals.DeveloperFileExtension);
                m_strPortalMainText = m_strPortalMainText.Replace("RootNodeProps.MainStart", GetMainStartPage(_portalDefinition.MainFrameStartPage));

                m_strPortalMainText = m_strPortalMainText.Replace("START_PAGE_VALIDATION_URL", _portalDefinition.StartPageUrl);
                m_strPortalMainText = m_strPortalMainText.Replace("START_PAGE_VALIDATION_APPLICATION_EXCEPTIONS", Util.GetMultilineASPScriptSafeString(_portalDefinition.StartPageApplicationExceptions ?? ""));
                m_strPortalMainText = m_strPortalMainText.Replace("PORTAL_VERSION_TAG", BuildTagVersion);

                // For a single domain, the template's strPMDocDomain assignment is removed.
                if (!(_portalDefinition.MultipleDomains))
                {
                    m_strPortalMainText = m_strPortalMainText.Replace("document.domain = '<%=strPMDocDomain%>';", "");
                    m_strPortalMainText = m_strPortalMainText.Replace("PORTAL_VERSION_TAG", BuildTagVersion);
                }

                // With saved logon data, every strContainer becomes the quoted container list.
                // Example: Containers "A,B" turns DupContainerSubPortal(strContainer) into
                // DupContainerSubPortal("A,B").
                if (_portalDefinition.StrToBool(_portalDefinition.SaveLogonData))
                {
                    if (_portalDefinition.Containers.Length > 0)
                    {
                        var containers = "\"" + _portalDefinition.Containers + "\"";
                        m_strPortalMainText = m_strPortalMainText.Replace("strContainer", containers);

                    }
                    else
                    {
                        // With no containers, the duplication call is removed.
                        m_strPortalMainText = m_strPortalMainText.Replace("DupContainerSubPortal(strContainer)", "");
                    }
                }
                else
                {
                    // Without saved logon data, the web farm include, the saved role-code read and
                    // both container calls are removed.
                    m_strPortalMainText = m_strPortalMainText.Replace("<!--#Include File='includes\\XMLWebFarm.inc'-->", "");
                    m_strPortalMainText = m_strPortalMainText.Replace("m_LDAP_roleCode = Trim(GetStateMain(\"LDAP\", \"RoleCode\"))", "");
                    m_strPortalMainText = m_strPortalMainText.Replace("DupContainerSubPortal(strContainer)", "");
                    m_strPortalMainText = m_strPortalMainText.Replace("DupContainerSubPortal(sTmpContainer)", "");
                    // Without saved logon data, InstanceID is read from the query string and HTML-encoded.
                    m_strPortalMainText = m_strPortalMainText.Replace("<%=InstanceID%>", "<%=Server.HTMLEncode(Request.QueryString(\"InstanceID\"))%>");
                }

                //RoleCodeOverride
                if (_portalDefinition.StrToBool(_portalDefinition.RoleCodeOverride))
                {
                    // Here the override handling does not depend on saved logon data: the
                    // hard-coded role gets the reference and the drop-down suffix becomes ";" plus
                    // it.
                    m_strPortalMainText = m_strPortalMainText.Replace("hardrolecode", _portalDefinition.RoleCodeRef);
                    m_strPortalMainText = m_strPortalMainText.Replace("sDDRoleCode", ";" + _portalDefinition.RoleCodeRef);
                }
                else
                {
                    m_strPortalMainText = m_strPortalMainText.Replace("m_LDAP_roleCode = \"hardrolecode\"", "");
                    m_strPortalMainText = m_strPortalMainText.Replace("sDDRoleCode", "");
                }

                // The full-screen resize is kept only when the subportal is set to open full.
                if (!_portalDefinition.SubPortalOpenFull)
                {
                    m_strPortalMainText = m_strPortalMainText.Replace("window.resizeTo(screen.availWidth,screen.availHeight);", "");
                }

                // Same frame-source rewriting as in BuildPortalFramesets, in the same order.
                if (saveDTO.RoleBasedHtmlFormat)
                {
                    m_strPortalMainText = m_strPortalMainText.Replace("src='<%=bannerSource%>'", "src='<%=portalHTMLFileName%>Banner.html'");
                    m_strPortalMainText = m_strPortalMainText.Replace("src='<%=menuSource%>'", "src='<%=portalHTMLFileName%>Menu.html'");
                    m_strPortalMainText = m_strPortalMainText.Replace("bannerSource", "'bannerSource");
                    m_strPortalMainText = m_strPortalMainText.Replace("menuSource", "'menuSource");
                }

                if (saveDTO.DeveloperFormat)
                {
                    if (saveDTO.CreateAspStartPage)
                    {
                        m_strPortalMainText = m_strPortalMainText.Replace("src='<%=bannerSource%>'", "src='" + lblPortal.Text + "PortalBanner.html'");
                        m_strPortalMainText = m_strPortalMainText.Replace("src='<%=menuSource%>'", "src='" + lblPortal.Text + "PortalMenu.html'");
                        m_strPortalMainText = m_strPortalMainText.Replace("bannerSource", "'bannerSource");
                        m_strPortalMainText = m_strPortalMainText.Replace("menuSource", "'menuSource");
                    }
                    else if (saveDTO.AspVersionAllFiles)
                    {
                        m_strPortalMainText = m_strPortalMainText.Replace("src='<%=bannerSource%>'", "src='" + lblPortal.Text + "PortalBanner.asp'");
                        m_strPortalMainText = m_strPortalMainText.Replace("src='<%=menuSource%>'", "src='" + lblPortal.Text + "PortalMenu.asp'");
                        m_strPortalMainText = m_strPortalMainText.Replace("bannerSource", "'bannerSource");
                        m_strPortalMainText = m_strPortalMainText.Replace("menuSource", "'menuSource");
                    }
                }

                // Unlike the main portal's check against string.Empty, this compares with "", and
                // both treat null the same way: it takes the first branch.
                if (_portalDefinition.AdvCookieControl != "")
                {
                    m_strPortalMainText = m_strPortalMainText.Replace("RootNodeProps.adv_cookie_control", "\"" + _portalDefinition.AdvCookieControl + "\"");
                }
                else
                {
                    m_strPortalMainText = m_strPortalMainText.Replace("var arrCookieMunger = RootNodeProps.adv_cookie_control;", "");
                }

                // Hiding the left navigation fills the [MENUSIZE] token, so the stylesheet blocks
                // below have no token left to fill.
                if (Convert.ToBoolean(_portalDefinition.HideLeftNav))
                {
                    m_strPortalMainText = m_strPortalMainText.Replace("[MENUSIZE]", "cols='0,*'");
                }

                // Every blankhtm.htm, including the fallback that GetMainStartPage inserted above,
                // becomes the frameset page, and the StartPage query-string read becomes that
                // literal name.
                var persistantUrlsCount = Util.GetPersistentURLArrayLength();
                if (persistantUrlsCount > 0)
                {
                    var frameSetPage = lblPortal.Text + "Frameset.asp";
                    m_strPortalMainText = m_strPortalMainText.Replace("blankhtm.htm", frameSetPage);
                    m_strPortalMainText = m_strPortalMainText.Replace("Request.QueryString(\"StartPage\")", "\"" + frameSetPage + "\"");

                    if (saveDTO.CreateFrameset)
                    {
                        Util.BuildPersistFramePage(frameSetPage, _portalDefinition.MultipleDomains, _portalDefinition.DefaultPage, Util.OpenPortalXSL("PortalFrameset.ptl"));
                    }
                }

                //Stylesheet
                if (_portalDefinition.Stylesheet == "SPT")
                {
                    // SPT, MYT and STA fill [MENUSIZE] with 148 for menu width "135" and 178 for
                    // any other width; DNAV has no block here.
                    m_strPortalMainText = m_strPortalMainText.Replace("PortalBanner.asp?roleCd=", "PortalBanner_spt.asp?roleCd=");
                    m_strPortalMainText = m_strPortalMainText.Replace("PortalMenu.asp?InstanceID=0&roleCd=", "PortalMenu_spt.asp?InstanceID=0&roleCd=");

                    if (_portalDefinition.MenuWidth == "135")
                    {
                        m_strPortalMainText = m_strPortalMainText.Replace("[MENUSIZE]", "cols='148,*'");
                    }
                    else
                    {
                        m_strPortalMainText = m_strPortalMainText.Replace("[MENUSIZE]", "cols='178,*'");
                    }
                }
                else if (_portalDefinition.Stylesheet == "MYT")
                {
                    // MYT uses lowercase _myt pages here and keeps portalId in the menu URL.
                    m_strPortalMainText = m_strPortalMainText.Replace("PortalBanner.asp?roleCd=", "PortalBanner_myt.asp?roleCd=");
                    m_strPortalMainText = m_strPortalMainText.Replace("PortalMenu.asp?InstanceID=0&portalId=" + _portalDefinition.Name + "&roleCd=", "PortalMenu_myt.asp?InstanceID=0&portalId=" + _portalDefinition.Name + "&roleCd=");

                    if (_portalDefinition.MenuWidth == "135")
                    {
                        m_strPortalMainText = m_strPortalMainText.Replace("[MENUSIZE]", "cols='148,*'");
                    }
                    else
                    {
                        m_strPortalMainText = m_strPortalMainText.Replace("[MENUSIZE]", "cols='178,*'");
                    }
                }
                else if (_portalDefinition.Stylesheet == "STA")
                {
                    m_strPortalMainText = m_strPortalMainText.Replace("PortalBanner.asp?roleCd=", "PortalBanner_sta.asp?roleCd=");
                    m_strPortalMainText = m_strPortalMainText.Replace("PortalMenu.asp?InstanceID=0&roleCd=", "PortalMenu_sta.asp?InstanceID=0&roleCd=");

                    if (_portalDefinition.MenuWidth == "135")
                    {
                        m_strPortalMainText = m_strPortalMainText.Replace("[MENUSIZE]", "cols='148,*'");
                    }
                    else
                    {
                        m_strPortalMainText = m_strPortalMainText.Replace("[MENUSIZE]", "cols='178,*'");
                    }
                }

                // Any token left, for example with DNAV or an empty stylesheet, gets the standard
                // 173 column.
                if (m_strPortalMainText.IndexOf("[MENUSIZE]") > 0)
                {
                    m_strPortalMainText = m_strPortalMainText.Replace("[MENUSIZE]", "cols='173,*'");
                }

                //write out the file
                File.WriteAllText(fileName, m_strPortalMainText);
            }
        }

	}
		#endregion

}
