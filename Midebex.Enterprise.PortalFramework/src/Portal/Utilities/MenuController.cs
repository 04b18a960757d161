using System;
using System.Collections.Generic;
using System.Xml;
using Midebex.Enterprise.PortalFramework;
using System.Collections;
using System.Security.Principal;
using Midebex.Enterprise.ExceptionManagement;

namespace Midebex.Enterprise.Portal.Utilities
{
    /// <summary>
    /// This loads the portal definition xml from MDC and converts it into arraylists of
    /// Menuitem objects.
    /// </summary>
    public class MenuController:ICloneable
    {
        private XmlDocument _xdoc;
        private XmlNode _leftNavNode;
        private XmlNode _primaryMenuNode;
        private ArrayList _primaryMenuList;
        private ArrayList _secondaryMenuList;
        private ArrayList _LeftNavList;
        private ArrayList _customMenuList;

        public string portalDescription;
        public bool annonymousAccess;
        public string portalName;
        public int breadCrumbDepth;
        public bool enableFixedHeaderScrolling;
        public string displayWidth;
        public string fontResizing;
        public string displayBehavior;
        public string defaultLogoHyperlink;
        public string wsContainerName = "defaultContainer";
        public SiteMapDefinition sitemapDefinition;
        public sessionState sessionStateManager;
        public TabView tabs;

        /// <summary>
        /// Takes a resource name.
        /// </summary>
        /// <param name="fileName"></param>
        public MenuController(string fileName)
        {
            XmlDocument xmlDoc = PortalDefinitionServices.GetPortalDefinitionDocument(fileName);
            MenuControllerConstructor(xmlDoc);
        }
        public MenuController(XmlDocument xmlDoc)
        {
            MenuControllerConstructor(xmlDoc);
        }

        /// <summary>
        /// Requires a Name element somewhere in the document; without one, InnerText is read on
        /// null and construction throws.
        /// </summary>
        private void MenuControllerConstructor(XmlDocument xmlDoc)
        {
            _xdoc = xmlDoc;
            portalName = _xdoc.SelectSingleNode("//Name").InnerText;
            annonymousAccess = false;
            tabs = new TabView();
        }

        /// <summary>
        /// Invoke at the beginning of every request in the enterprise portal.
        /// </summary>
        public void LoadDefinitionXml()
        {
            // Every list is reset before the early return, so a document without PrimaryMenu
            // leaves four empty lists and no site map, not stale ones.
            _primaryMenuNode = _xdoc.SelectSingleNode("//PrimaryMenu");
            _leftNavNode = _xdoc.SelectSingleNode("//LeftNav");
            _primaryMenuList = new ArrayList();
            _secondaryMenuList = new ArrayList();
            _LeftNavList = new ArrayList();
            _customMenuList = new ArrayList();
            
            if (_primaryMenuNode == null)
                return; //Just a test xml file with no menu content.
            
            XmlNode sitemapDefinitionNode = _xdoc.SelectSingleNode("//SiteMap");
            sitemapDefinition = SiteMapDefinition.LoadFromXml(sitemapDefinitionNode);
            _primaryMenuList = LoadMenuItemsFromXml(_primaryMenuNode, 0, portalName, "Primary", null, PortalDisplaySections.LeftNavigation);
            // A missing SecondaryMenu, LeftNav or CustomMenu element makes its list null rather
            // than empty; callers check for null, and InitListsIfRequired can replace them.
            _secondaryMenuList = LoadMenuItemsFromXml(_xdoc.SelectSingleNode("//SecondaryMenu"), 0, portalName, "Secondary", null, PortalDisplaySections.LeftNavigation);
            _LeftNavList = LoadMenuItemsFromXml(_leftNavNode, 0, portalName, "LeftNav", null, PortalDisplaySections.LeftNavigation);
            
            // Custom menus are loaded into their own list
            _customMenuList = LoadMenuItemsFromXml(_xdoc.SelectSingleNode("//CustomMenu"), 0, portalName, "CustomMenu", null, PortalDisplaySections.CustomMenu);

            portalDescription = XmlUtility.GetInnerText(_xdoc, "//Description");
            fontResizing = XmlUtility.GetInnerText(_xdoc, "//FontResizing");
            breadCrumbDepth = XmlUtility.GetIntegerFromCfgFile(_xdoc, "//BreadCrumbDepth", 5);
            enableFixedHeaderScrolling = XmlUtility.GetInnerTextAsBoolean(_xdoc, "//EnableFixedHeaderScrolling");
            displayWidth = XmlUtility.GetInnerText(_xdoc, "//DisplayWidth");
            defaultLogoHyperlink = XmlUtility.GetInnerText(_xdoc, "//Banner/DefaultLogoHyperlink");
            annonymousAccess = IsAnonymousAccess(_xdoc);

            string ssmStr = XmlUtility.GetInnerText(_xdoc, "//SessionStateManager");
            if (ssmStr != null && ssmStr.ToLower() == "webstate")
                sessionStateManager = MenuController.sessionState.WebState;
            else
                sessionStateManager = MenuController.sessionState.Session;

            // Without a container attribute the "defaultContainer" initial value stays.
            wsContainerName = XmlUtility.GetAttributeText(_xdoc.SelectSingleNode("//SessionStateManager"), "container") ?? wsContainerName;
        }
        /// <summary>
        /// Returns a hash code for the loaded portal configuration document.
        /// </summary>
        /// <returns></returns>
        public int UniqueHash()
        {
            // This is the reference hash of the XmlDocument instance, not of its content: two
            // loads of the same file give different values, and Merge can change it because it
            // reassigns _xdoc.
            return _xdoc.GetHashCode();
        }
        public static bool IsAnonymousAccess(XmlDocument xdoc)
        {
            XmlNode node=xdoc.SelectSingleNode("//AnonymousAccess");
            if(node!=null)
            {
                String str = node.InnerText;
                // Boolean.Parse accepts only "true" or "false" in any case, with surrounding white
                // space allowed; any other text throws FormatException instead of falling back to
                // false.
                return Boolean.Parse(str);
            }
            return false;

        }
        /// <summary>
        /// Builds one level of MenuItems and recurses for children. nestedLevel counts from 1 at
        /// the top, so a call with 0 yields level 1 items, and their children are level 2.
        /// </summary>
        private ArrayList LoadMenuItemsFromXml(XmlNode n, int nestedLevel, string PortalName, string owningMenu, MenuItem parent, PortalDisplaySections treeOrMenu)
        {
            if (n == null)
                return null;

            nestedLevel++;

            ArrayList arrList = new ArrayList();
            // Read once per call, so every level re-reads the DisplayDepth attribute; a
            // non-numeric value throws here.
            int displayDepth = GetPrimaryDisplayDepth();
            Hashtable hashtable = new Hashtable();  // To avoid duplication
            foreach (XmlNode node in n.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.Comment)
                    continue;

                String displayText = XmlUtility.GetAttributeText(node, "DisplayText");

                // Nodes without DisplayText are skipped, which also skips text and whitespace
                // nodes; it assumes GetAttributeText returns a non-null string for a missing
                // attribute.
                if (displayText.Trim().Length <= 0)
                    continue;//exclude bogus nodes

                MenuItem mi = new MenuItem();
                mi.id = XmlUtility.GetAttributeText(node, "id");
                mi.displayText = displayText;
                mi.conditionalDisplayText = XmlUtility.GetAttributeText(node, "ConditionalDisplayText");
                mi.navigationUrl = XmlUtility.GetAttributeText(node, "Url");
                mi.hotkey = XmlUtility.GetAttributeText(node, "Hotkey");
                mi.allowedRolesStr = XmlUtility.GetAttributeText(node, "AllowedRoles");
                // The DisplayWeight setter throws for a value outside 0.0 to 1.0, so one bad
                // attribute aborts loading the whole menu.
                mi.DisplayWeight = XmlUtility.GetAttributeText(node, "DisplayWeight");
                mi.headerText = XmlUtility.GetAttributeText(node, "HeaderText");
                mi.headerImage = XmlUtility.GetAttributeText(node, "HeaderImage");

                mi.pageMatch = XmlUtility.GetAttributeText(node, "PageMatch");
                mi.setBannerClassFromString(XmlUtility.GetAttributeText(node, "BannerClass"));

                mi.contextUrl = XmlUtility.GetAttributeText(node, "ContextUrl");
                mi.Title = XmlUtility.GetAttributeText(node, "Title");
                mi.IsEnabled = XmlUtility.GetAttributeTextAsBoolean(node, "IsEnabled");
                mi.allowedRoles = NavigationServices.ExtractAllowedRoles(mi.allowedRolesStr);
                mi.nestedLevel = nestedLevel;
                mi.portalname = PortalName;
                mi.owningMenu = owningMenu; // Primary|Secondary|Left Nav
                if (mi.IsDivider(XmlUtility.GetAttributeText(node, "IsDivider"))
                    || mi.IsPaddle(XmlUtility.GetAttributeText(node, "IsPaddle")))
                {
                    mi.styleAttrib = XmlUtility.GetAttributeText(node, "StyleAttrib");
                }

                mi.parent = parent;
                if (node.HasChildNodes)
                {
                    // Children are built before the depth test below, so an item dropped for being
                    // too deep still had its subtree loaded.
                    mi.children = LoadMenuItemsFromXml(node, nestedLevel, PortalName, owningMenu, mi, treeOrMenu);
                }

                //Customised Menu or LeftNav Tree are not limited by display depth
                if (PortalDisplaySections.LeftNavigation == treeOrMenu
                    || (mi.nestedLevel <= displayDepth && PortalDisplaySections.PrimaryOrSecondaryMenu == treeOrMenu)
                    || PortalDisplaySections.CustomMenu == treeOrMenu)
                {
                    // If duplicate item found, use the ConditionalDisplay 
                    if (hashtable.ContainsKey(mi.displayText) == true)
                    {
                        MenuItem tmp_mi = (MenuItem)hashtable[mi.displayText];
                        if (tmp_mi.conditionalDisplayText != null)
                            tmp_mi.useConditionalDisplayText = true;

                        if (mi.conditionalDisplayText != null)
                            mi.useConditionalDisplayText = true;

                    }
                    else
                    {
                        hashtable.Add(mi.displayText, mi);
                    }

                    arrList.Add(mi);
                }
            }
            return arrList;
        }
        public void Merge(XmlDocument xdoc)
        {
            // Order matters: LeftNav attributes are merged first, then the documents as a whole.
            // The menu lists are not rebuilt until LoadDefinitionXml runs again.
            _xdoc = XmlUtility.MergeLeftNavAttributes(_xdoc, xdoc);
            _xdoc = XmlUtility.Merge(_xdoc, xdoc);
        }
        public void SortMenuLists()
        {
            // Unlike _LeftNavList, the primary and secondary lists are sorted without a null
            // check; SortMenu itself returns null for null input.
            _primaryMenuList = SortMenu(_primaryMenuList);
            _secondaryMenuList = SortMenu(_secondaryMenuList);
            if (_LeftNavList != null)
                _LeftNavList = SortMenu(_LeftNavList);
        }
        private ArrayList SortMenu(ArrayList menu)
        {
            if (menu == null)
                return null;
            MenuItemComparer myComparer = new MenuItemComparer();
            // ArrayList.Sort is unstable, so items that the comparer treats as equal may change
            // their relative order.
            menu.Sort(myComparer);
            foreach (MenuItem m in menu)
            {
                if (m.HasChildren())
                    m.children = SortMenu(m.children);
            }
            return menu;
        }

        public string GetLeftNavWidth()
        {
            return XmlUtility.GetAttributeText(_leftNavNode, "Width");
        }
        
        public string GetLeftNavDisplayBehaviorFromXml()
        {
            return XmlUtility.GetAttributeText(_leftNavNode, "DisplayBehavior");
        }
        public string GetContextInfo()
        {
            return XmlUtility.GetAttributeText(_leftNavNode, "Context");
        }
        public int GetPrimaryDisplayDepth()
        {
            string displaydepth = XmlUtility.GetAttributeText(_primaryMenuNode, "DisplayDepth");
            // Returns 4 only when the attribute is absent; an empty or non-numeric value throws
            // from Int32.Parse.
            if (displaydepth != null)
                return Int32.Parse(displaydepth);
            else
                return 4;
        }
        /// <summary>
        /// The maximum supported depth for the secondary menu.
        /// </summary>
        public int GetSecondaryDisplayDepth()
        {
            return 100;
        }
        public bool IsLeftNavListExpandable()
        {
            if (_LeftNavList != null)
            {
                foreach (MenuItem mi in _LeftNavList)
                {
                    // When the MenuItem 'Has Children' and was 'Selected'
                    // Iterate over children of this selected left-nav element.
                    // If ANY of those have children, then we need to 
                    // display the full left-nav panel, else not.
                    if (mi.HasChildren() && mi.IsSelected)
                    {
                        foreach (MenuItem mic in mi.children)
                        {
                            if (mic.HasChildren())
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            // Unlike the left-nav loop, this loop has no null guard: it throws if the primary list
            // is null, as it is before LoadDefinitionXml runs.
            foreach (MenuItem mip in _primaryMenuList)
            {
                if (mip.HasChildren() && mip.IsSelected)
                {
                    foreach (MenuItem mipc in mip.children)
                    {
                        if (mipc.HasChildren())
                        {
                            //Expand left-nav panel a little wider as we know
                            //that the menu will be in an expanded state
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Left Nav for display goes 4 levels deep in auto-generated left nav.
        /// The primary menu expands to a maximum of four levels deep.  The sitemap generates CLs with 6 levels.
        /// It would seem reasonable that display depth would expand to six as well.
        /// </summary>
        /// <returns></returns>
        public ArrayList GetPrimaryMenuList()
        {
            return _primaryMenuList;
        }

        public ArrayList GetDisplayPrimaryMenuList()
        {
            return _primaryMenuList;
        }
        public ArrayList GetSecondaryMenuList()
        {
            return _secondaryMenuList;
        }

        public ArrayList GetLeftNavList()
        {
            if (IsLeftNavBasedOnPrimaryMenuList())
                return GetPrimaryMenuList();

            return _LeftNavList;
        }

        public ArrayList GetCompactLeftNavListForPortalBuilderTool()
        {
            //A complete Left Nav is made from Primary Menu + Left Nav
            //Primary Menu elements are marked with owningMenu="Primary"
            //Left Nav elements are marked with owningMenu="LeftNav"

            //Verbatim from xml, return an unmassaged Left NavList
            return _LeftNavList;
        }

        public ArrayList GetCompleteLeftNavListForDisplay()
        {
            if (IsLeftNavBasedOnPrimaryMenuList())
            {
                return GetPrimaryMenuList();
            }

            ArrayList completeLeftNavList = new ArrayList();
            
            // This enables a foreach to only get 1 full level deep from each of these two lists
            completeLeftNavList.AddRange(GetPrimaryMenuList());
            // Left-nav items come after primary items, and each list keeps its own tree; only the
            // top level is combined.
            completeLeftNavList.AddRange(_LeftNavList);
            return completeLeftNavList;
        }

        public ArrayList GetCompactLeftNavListForPortalBuilderTool(ArrayList completeLeftNavList)
        {
            if (IsLeftNavBasedOnPrimaryMenuList())
            {
                // Left Nav is based on primary menu
                return _LeftNavList;
            }

            ArrayList compactLeftNavList = new ArrayList();
            foreach (MenuItem mi in completeLeftNavList)
            {
                // Add all items belonging to leftnav
                // Dont add items belonging to secondary/primary menu
                if (mi.owningMenu != null && mi.owningMenu.Equals("LeftNav"))
                {
                    compactLeftNavList.Add(mi);
                }
                else if (mi.owningMenu == null)
                {
                    compactLeftNavList.Add(mi);
                }

            }  // end foreach
            return compactLeftNavList;
        }

        /// <summary>
        /// Determines whether all elements of the Left Nav will come from the
        /// Primary Menu's Xml element.
        /// </summary>
        /// <returns></returns>
        public bool IsLeftNavBasedOnPrimaryMenuList()
        {
            //If its null, it means, there was no explicit 'LeftNav' element
            //in the .portal definition, which means Primary Menu is
            //to be used for the auto-generated Left Nav.
            //Else, assume the left nav menu has been explicitly defined,
            //so a combo of Primary and Left Nav will be used for the entire
            //left nav.
            if (_LeftNavList == null)
                return true;
            // An explicit but empty LeftNav element counts the same as having none.
            return (0 == _LeftNavList.Count);
        }

        /// <summary>
        /// Even when the xsd allows for up-to 5 levels in left nav, the Sitemap Definition takes
        /// precedence.
        /// </summary>
        /// <returns></returns>
        public ArrayList GetSiteMapMenuList()
        {
            return _primaryMenuList;
        }

        public MenuItem FindParentMenuItem(MenuItem itemToFind)
        {
            //Note: This is currently used to find the siblings for a given menu item
            MenuItem selected = FindParentMenuItem(GetPrimaryMenuList(), itemToFind, true);   //Search the primary menu first

            if (selected != null)
                return selected;

            if (GetSecondaryMenuList() != null)
                selected = FindParentMenuItem(GetSecondaryMenuList(), itemToFind, true);   //Search the secondary menu

            return selected;
        }

        public MenuItem FindParentMenuItem(ArrayList listToCheck, MenuItem itemToFind, bool isRootMenuList)
        {
            foreach (MenuItem mi in listToCheck) //Iterate all top level items of the primary nav
            {
                // Compared by reference, so a copy made by Clone is never matched.
                if (mi == itemToFind)   //If the item passed in is found return the parent, you DO NOT want to return the sibling!
                {
                    if (isRootMenuList)
                        return mi;    //Return the mi itself if the item is found at the root level, you still need to go to next step
                    else
                        return mi.parent;   //mi is the matching child
                }

                if (mi.HasChildren())
                {
                    MenuItem selected = FindParentMenuItem(mi.children, itemToFind, false);
                    if (selected != null)
                        return selected;
                }
            }
            return null;
        }

        public bool IsSiteMapDefined()
        {
            return (null != sitemapDefinition);
        }

        #region ICloneable Members

        object ICloneable.Clone()
        {
            // The constructor re-reads the Name, and the fields are then copied over by hand.
            // Fields not listed here (the left-nav, custom lists, description, display width,
            // tabs) stay at their constructor values.
            MenuController mc = new MenuController(_xdoc);
            mc._xdoc = _xdoc;
            mc._leftNavNode = _leftNavNode;
            mc._primaryMenuNode = _primaryMenuNode;
            // ArrayList.Clone is shallow: both controllers share the same MenuItem objects, so
            // IsSelected set through one is seen by the other. It throws if the primary list is
            // null.
            mc._primaryMenuList = (ArrayList)_primaryMenuList.Clone();
            mc.sessionStateManager = sessionStateManager;
            mc.wsContainerName = wsContainerName;
            if (_secondaryMenuList != null)
            {
                mc._secondaryMenuList = (ArrayList)_secondaryMenuList.Clone();
            }
            mc.portalName = portalName;
            mc.breadCrumbDepth = breadCrumbDepth;
            mc.enableFixedHeaderScrolling = enableFixedHeaderScrolling;
            mc.defaultLogoHyperlink = defaultLogoHyperlink;
            mc.sitemapDefinition = sitemapDefinition;
            mc.fontResizing = fontResizing;
            mc.annonymousAccess = annonymousAccess;
            return mc;
        }

        #endregion

        public ArrayList GetCustomMenuList()
        {
            return _customMenuList;
        }

        /// <summary>
        /// Set to an empty arraylist in order to make Counting code
        /// not become confused.  AutoApply tab uses this method.
        /// </summary>
        public void InitListsIfRequired()
        {
            if (_primaryMenuList == null)
            {
                _primaryMenuList = new ArrayList();
            }
            if (_secondaryMenuList == null)
            {
                _secondaryMenuList = new ArrayList();
            }
            if (_customMenuList == null)
            {
                _customMenuList = new ArrayList();
            }
            if (_LeftNavList == null)
            {
                _LeftNavList = new ArrayList();
            }
        }
        /// <summary>
        /// Returns the xml node defined by the passed in XPath expression.
        /// </summary>
        /// <param name="xPath"></param>
        /// <returns></returns>
        public XmlNode GetXmlNode(string xPath)
        {
            return _xdoc.SelectSingleNode(xPath);
        }

        public MenuItem GetMenuItemFromUrl(ArrayList list, string url)
        {
            foreach (MenuItem mi in list)
            {
                // The first prefix match found in depth-first order wins, so with an item at "/a"
                // before one at "/ab", the url "/ab/x" resolves to "/a". An empty navigationUrl
                // matches every url.
                if (mi.navigationUrl != null
                    && url.StartsWith(mi.navigationUrl))
                {
                    return mi;
                }
                else
                {
                    if (mi.HasChildren())
                    {
                        MenuItem o = GetMenuItemFromUrl(mi.children, url);
                        if (o != null)
                            return o;
                    }
                }
            }
            return null;
        }
            
        #region Used by portal builder tool
        public XmlDocument GetXmlDocument()
        {
            return _xdoc;
        }

        public static ArrayList GetMenuItemLineage(MenuItem mi)
        {
            ArrayList miLineage = new ArrayList();

            MenuItem tmp = mi;
            while (true)
            {
                // Get the lineage of the selected item
                miLineage.Add(tmp);
                if (tmp.parent != null)
                {
                    tmp = tmp.parent;
                }
                else
                {
                    break;
                }
            }
            return miLineage;
        }
        #endregion
        /// <summary>
        /// This function returns the list of all the SitemapDefinitions
        /// filtered by the user's roles.
        /// </summary>
        /// 
        public SiteMapDefinition GetSiteMapDefinitionFilteredByRole(string userRoleString)
        {
            // "*" returns the shared definition itself, not a copy, so a caller that changes it
            // changes it for everyone.
            if ("*" == userRoleString)
            {
                return sitemapDefinition;
            }

            //Get the list of all the Menu Items allowed based on User Roles
            ArrayList allItems = NavigationServices.GetAllowedMenuItems(GetPrimaryMenuList(),userRoleString);

            SiteMapDefinition filteredSitemapDef = sitemapDefinition.Clone();

            foreach (SiteMapDefinition sitemapdef in filteredSitemapDef.def)
            {
                ArrayList colalist = new System.Collections.ArrayList();
                foreach (string col in sitemapdef.col)
                {
                    foreach (MenuItem mi in allItems)
                    {
                        // Columns are matched to menu items by headerText, as the renderers do. Each
                        // allowed item with that text adds the column once more, so two allowed items
                        // with the same text list the column twice.
                        if (mi.headerText == col)
                        {
                            colalist.Add(col);
                        }
                    }
                }
                sitemapdef.col =  (string[]) colalist.ToArray(typeof(string));
            }

            return filteredSitemapDef;
        }

        public enum sessionState
        {
            Session,WebState
        }
    }
}
