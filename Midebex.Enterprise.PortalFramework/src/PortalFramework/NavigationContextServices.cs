using System;
using System.Collections;
using System.Web;
using Midebex.Enterprise.Portal.Utilities;

namespace Midebex.Enterprise.PortalFramework{
    public class NavigationContextServices
    {
        public NavigationContextServices()
        {
        }

        /// <summary>
        /// Each menu is resolved on its own, so the top, secondary and side menus can each end up
        /// with a different source of context.
        /// </summary>
        public static NavigationContext GetNavigationContext(ArrayList primaryMenuList, ArrayList secondaryMenuList, ArrayList leftNavList, string leftNavContextInfo, PFSHttpRequestWrapper request, bool disableLeftNavContext)
        {
            NavigationContext nc = new NavigationContext();
            nc.primaryMenuContextItems = GetContext(primaryMenuList, NavigationContext.MenuType.Primary, leftNavContextInfo, request, disableLeftNavContext);
            nc.secondaryMenuContextItems = GetContext(secondaryMenuList, NavigationContext.MenuType.Secondary, leftNavContextInfo, request, disableLeftNavContext);
            nc.leftNavMenuContextItems = GetContext(leftNavList, NavigationContext.MenuType.LeftNav, leftNavContextInfo, request, disableLeftNavContext);

            // return empty list instead of null to match 5.0 and 6.0 behaviour. null for left-nav causes some menus not to appear
            if (nc.primaryMenuContextItems == null)
                nc.primaryMenuContextItems = new ArrayListOfNavigationContextItems();
            if (nc.secondaryMenuContextItems == null)
                nc.secondaryMenuContextItems = new ArrayListOfNavigationContextItems();
            if (nc.leftNavMenuContextItems == null)
                nc.leftNavMenuContextItems = new ArrayListOfNavigationContextItems();

            return nc;
        }

        /// <summary>
        /// Only the first pfsNavState value is used, and it is Base64-decoded into the menu id to
        /// match. Returns null when the parameter is absent.
        /// </summary>
        public static string GetUrlSelectedMenuItem(String[] queryString)
        {
            if (queryString != null && queryString.Length > 0)
            {
                // For backward compatibility, we will support the original pfsNavState context query.
                //
                return NavigationServices.FromBase64(queryString[0]);
            }
            return null;
        }

        /// <summary>
        /// Parses a hint such as "portalContext:DisplayText='Home'" into matchType "DisplayText"
        /// and matchVal "Home". Both stay empty when there is no hint.
        /// </summary>
        public static void GetLeftNavContextSelectedItem(out String matchType, out String matchVal, String contextInfo)
        {
            matchType = String.Empty;
            matchVal = String.Empty;

            if (!DoWeHaveContextInfo(contextInfo))
            {
                return;
            }

            // Remove the "portalContext:" portion of the string
            String keyVal = contextInfo.Substring(contextInfo.IndexOf(":") + 1);

            // the key val will contain the match type . This matchType could be
            // DisplayText, DisplayName, url or any other value defined in the 
            // ConditionalDisplayText.
            //
            // NOTE: When the match type is "url", the matchVal must match the 
            // exact url selection in the left nav xml file.
            // Chaging the url value is not enough. The entire url context, includes
            // the urltype (endswith(contains as the parameter id greater than 1)), 
            // and url string must match the urlstring, urltype entirly.
            //

            string[] keyValPair = keyVal.Split('=');

            // Only the text between the first and second '=' becomes the value, so a value
            // containing '=' is cut short.
            matchType = keyValPair[0];
            matchVal = keyValPair[1];

            // Single and double quotes are stripped from both ends only; quotes inside the value
            // stay.
            char[] quotes = new char[2] { '\'', '"' };
            matchVal = matchVal.Trim(quotes);
        }

        private static bool DoWeHaveContextInfo(String contextInfo)
        {
            if (contextInfo != null && contextInfo.Length > 0)
            {
                return true;
            }
            return false;
        }

        public static ArrayListOfNavigationContextItems GetContext(ArrayList menu, NavigationContext.MenuType mt, String leftNavContextInfo, PFSHttpRequestWrapper request, bool disableLeftNavContext)
        {            
            // The bookmarked state is checked first, then the context hint, then the requested
            // address.
            String[] pfsNavContextStateVals = request.pfsNavStateQueryCollection;

            // NOTE: pfsNavState URL parameter should be the first context to
            // check for. This was implemented in 6.4.1 in the effort to move away
            // from the session global navigation context object. This will allow
            // a client to bookmark a specific menu item.
            //
            String menuSel = GetUrlSelectedMenuItem(pfsNavContextStateVals);
            if (menuSel != null)
            {
                ArrayListOfNavigationContextItems navMatches = FindMatches(menu, null, "pfsNavState", menuSel, false);
                // A top menu with no bookmarked match falls through to the other lookups. The
                // other menus return their result even when it is empty, because FindMatches never
                // returns null. That blocks the hint and address lookups for them.
                if (mt == NavigationContext.MenuType.Primary)
                {
                    if (navMatches != null && navMatches.Count > 0)
                    {
                        return navMatches;
                    }
                }
                else
                {
                    return navMatches;
                }
            }

            // Check for a case where context info is empty
            //
            String matchType, matchVal;
            GetLeftNavContextSelectedItem(out matchType, out matchVal, leftNavContextInfo);
            if (matchType != string.Empty && matchVal != string.Empty)
            {
                // Check that we have a leftNavContextString AND that the left nav xml has menu items.
                // for this context.  If we have an empty xml file, fall through to the url look-up.
                //
                string contextString = mt.ToString().ToLower();
                if (menu.Count > 0 && leftNavContextInfo.ToLower().StartsWith(contextString))
                {
                    return FindMatches(menu, null, matchType, matchVal, disableLeftNavContext);
                }
                else
                {
                    //If the above condition falls through, then we determine if LeftNav is disabled.
                    //If it is, then we return because we won't have any context.
                    //
                    if (disableLeftNavContext)
                    {
                        return null;
                    }
                }
            }
            // we always check against url
            //
            return FindMatches(menu, null, "url", formatUrl(request.rawUrl), false);
        }

        /// <summary>
        /// Recursively collects items matching the given criterion, each paired with its top-level
        /// ancestor. An unknown matchType matches nothing, and a null menu yields an empty list.
        /// </summary>
        public static ArrayListOfNavigationContextItems FindMatches(ArrayList menuToSearch, MenuItem parent, String matchType, String matchCompareVal, bool disableLeftNavContext)
        {
            if (menuToSearch == null)
            {
                menuToSearch = new ArrayList();
            }

            ArrayListOfNavigationContextItems navContextItems = new ArrayListOfNavigationContextItems();
            for (int i = 0; i < menuToSearch.Count; i++)
            {
                MenuItem currMenu = (MenuItem)menuToSearch[i];

                // if the parent wasnt set, its a key that this menu item is a primary
                // menu item, record the parent
                //
                if (parent == null || currMenu.parent == null)
                {
                    parent = currMenu;
                }
                switch (matchType.ToLower())
                {
                    case "displaytext":
                        if (currMenu.displayText == matchCompareVal)
                        {
                            // create a nav context item and add the matching menu and parent menu to the bit
                            //
                            navContextItems.Add(new NavigationContextItem(parent, currMenu));
                        }
                        break;
                    case "url":
                        if (currMenu.contextUrl != null)
                        {
                            if (UrlMatch(currMenu.contextUrl, matchCompareVal))
                            {
                                navContextItems.Add(new NavigationContextItem(parent, currMenu));
                            }
                        }
                        else if (currMenu.navigationUrl != null && formatUrl(currMenu.navigationUrl).Equals(matchCompareVal))
                        {
                            navContextItems.Add(new NavigationContextItem(parent, currMenu));
                        }
                        break;
                    case "displayname":
                        if (currMenu.conditionalDisplayText == matchCompareVal)
                        {
                            navContextItems.Add(new NavigationContextItem(parent, currMenu));
                        }
                        break;
                    case "pfsnavstate":
                        // if the dot-net user requests a page programatically, the code behind page can
                        // specify a pfsNavState to request a specific program page based on the menu context XML file.
                        // 
                        // For backward compatibility we still need to support the url-context that was used before
                        // 6.4.1. So, url context check will be done seperately.
                        // 
                        String menuId = currMenu.GetPfsNavId("LNAV");
                        if (menuId == matchCompareVal)
                        {
                            navContextItems.Add(new NavigationContextItem(parent, currMenu));
                        }
                        break;
                }
                // With the side-menu context disabled, only this level is searched and children
                // are never visited.
                if (currMenu.HasChildren() && disableLeftNavContext==false) 
                {
                    navContextItems.AddRange(FindMatches(currMenu.children, parent, matchType, matchCompareVal, disableLeftNavContext));
                }
            }
            return navContextItems;
        }

        /// <summary>
        /// Checks to see if the actual url selection falls within tags defined in the menu XML file
        /// </summary>
        /// <param name="FullContextUrl"></param>The compare tag, ex Equals(url)
        /// <param name="ActualUrl"></param>The actual selection, as selected in the UI
        public static bool UrlMatch(String FullContextUrl, String ActualUrl)
        {
            String[] seperatedUrlAttributes = FullContextUrl.Split(',');
            bool match = false;

            foreach (String tag in seperatedUrlAttributes)
            {
                //build a string for compare
                char[] seperator = new char[] {'(',')'};
                // A tag without parentheses has no second element, so every tag must have the form
                // function(url).
                string urlFunction = tag.Split(seperator)[0]; //startswith, contains, equals
                string theRest = tag.Split(seperator)[1];     //the url to compare against

                match = false;
                
                switch (urlFunction.ToLower())
                {
                    case "equals":
                        if (ActualUrl == formatUrl(theRest))
                        {
                            match = true;
                        }
                        break;
                    case "startswith":
                        match = ActualUrl.StartsWith(formatUrl(theRest));
                        break;
                    case "contains":
                        int index = ActualUrl.IndexOf(formatUrl(theRest));
                        match = (index != -1) ? true : false;
                        break;
                }
                if (match)
                    break;
            }
            return match;
        }
        /// <summary>
        /// strips url encoding off the url string to be compared
        /// </summary>
        private static string formatUrl(string rawUrl)
        {
            return HttpUtility.UrlDecode(rawUrl.ToLower());
        }

        /// <summary>
        /// Mark context items as selected
        /// </summary>
        public static void SetNavigationContext(NavigationContext nc)
        {
            // Mark Primary navigation selected items and their parents as selected
            //
            foreach (NavigationContextItem nci in nc.primaryMenuContextItems)
            {
                nci.SelectedChild.IsSelected = true;
                nci.TopMostParent.IsSelected = true;
            }
            // Mark Secondary navigation selected items and their parents as selected
            //
            foreach (NavigationContextItem nci in nc.secondaryMenuContextItems)
            {
                nci.SelectedChild.IsSelected = true;
                nci.TopMostParent.IsSelected = true;
            }
            // Mark Leftnav navigation selected items and their parents as selected
            //
            foreach (NavigationContextItem nci in nc.leftNavMenuContextItems)
            {
                // Side-menu entries mark only the matched item itself, not its top-level parent.
                nci.SelectedChild.IsSelected = true;
            }
        }
    }
}
