using System;
using System.Collections;
using System.Text;
using System.Xml;
using Midebex.Enterprise.PortalFramework;
using System.Web.Caching;

using System.Web;

namespace Midebex.Enterprise.Portal.Utilities
{
    /// <summary>
    /// Utility function helper library 
    /// </summary>
    public class NavigationServices
    {
        protected static string _leftNavPrefix = "PFS_LNAV";
        protected static string _primaryMenuPrefix = "PFS_MENU1_";
        protected static string _secondaryMenuPrefix = "PFS_MENU2_";
        private static int _leftNavWidth = 142;

        #region Menu Item Parsing 

        /// <summary>
        /// This method takes in an xml node and parses it to extract the node information and sub-node information
        /// and converts it to a MenuItemList collection
        /// </summary>
        /// <param name="xml">The Xml Node whose information is going to be parsed</param>
        /// <returns>An ArrayList containing the components of an XmlNode</returns>
        public static ArrayList LoadMenuItemsFromXml(XmlNode xml)
        {
            const string DISPLAY_TEXT_ATTRIB = "DisplayText";
            const string URL_ATTRIB = "Url";
            const string ALLOWED_ROLES_ATTRIB = "AllowedRoles";

            if (xml == null)
            {
                return null;
            }

            // A node with no child elements still gets an empty list here, never null. Code
            // further on reads children.Count without a null check.
            ArrayList items = new ArrayList();

            // Every child node becomes a MenuItem, whatever its type, so a comment or whitespace
            // node also turns into an item whose attributes are all null.
            foreach (XmlNode node in xml.ChildNodes)
            {
                MenuItem item = new MenuItem();
                item.displayText = GetAttributeText(node, DISPLAY_TEXT_ATTRIB);
                item.navigationUrl = GetAttributeText(node, URL_ATTRIB);
                item.allowedRolesStr = GetAttributeText(node, ALLOWED_ROLES_ATTRIB);
                item.allowedRoles = ExtractAllowedRoles(item.allowedRolesStr);

                if (node.HasChildNodes)
                {
                    // Recursion follows the XML nesting, so submenus can go to any depth.
                    item.children = LoadMenuItemsFromXml(node);
                }

                items.Add(item);
            }

            return items;
        }

        /// <summary>
        /// This method reads the InnerText of an XmlNode's Attribute (meaning, the text that is 
        /// within the attribute tags) and returns it
        /// </summary>
        /// <param name="node">The XmlNode whose information is going to be utilized</param>
        /// <param name="attributeId">The attribute that is contained within the XmlNode</param>
        /// <returns>Returns a string containing the InnerText of the attribute</returns>
        public static string GetAttributeText(XmlNode node, string attributeId)
        {
            if (node == null)
            {
                return null;
            }

            // A missing attribute gives null rather than an empty string. The code that reads
            // these values checks for both.
            if (node.Attributes == null || node.Attributes[attributeId] == null)
            {	
				return null;
            }

            return node.Attributes[attributeId].InnerText;
        }

        /// <summary>
        /// This method takes in an arrayList of MenuItems and converts it into an xml format
        /// This is used for debugging an EchoList
        /// </summary>
        /// <param name="list">The MenuItemList that contains an ArrayList of MenuItems</param>
        /// <param name="prepend">Begins the text in the xml formatted list with a set pattern of tabs/spaces and accompanying text</param>
        /// <returns>Returns a StringBuilder containing the converted nodes from the Xml list</returns>
        public static StringBuilder EchoList(ArrayList list, string prepend)
        {
            StringBuilder sb = new StringBuilder();

            foreach (MenuItem item in list)
            {
                // This is debug output. The values are written without encoding and children.Count
                // is shown as "@n". children must not be null.
                sb.AppendFormat("{0}<MenuItem DisplayText=\"{1}\" Url=\"{2}\" AllowedRoles=\"{3}\" children=\"@{4}\"", prepend, item.TextToDisplay, item.navigationUrl, item.allowedRolesStr, item.children.Count);

                if (0 < item.children.Count)
                {
                    sb.Append(">\r\n");
                    sb.Append(EchoList(item.children, prepend + "\t"));
                    sb.Append(prepend).Append("</MenuItem>\r\n");
                }
                else
                {
                    sb.Append(prepend).Append(" />\r\n");
                }
            }

            return sb;
        }

        /// <summary>
        /// This method takes in an string that has multiple roles segregated by commas and transforms them into
        /// a presentable string array
        /// </summary>
        /// <param name="s">The string to parse; the roles need to be separated by commas</param>
        /// <returns>An String Array containing the user roles</returns>
        public static string[] ExtractAllowedRoles(string s)
        {
            // Null or empty input gives an empty array. Each role is trimmed, so "a, b" yields "a"
            // and "b". Empty entries are kept, so "a,,b" yields three entries.
            if (s == null || s.Length == 0)
            {
                return new string[0];
            }

            string[] arr = s.Split(new char[] { ',' });

            for (int i = 0; i < arr.Length; i++)
            {
                arr[i] = arr[i].Trim();
            }

            return arr;
        }

        /// <summary>
        /// Initiates an ArrayList to contain all the specified roles that exist within the Main Navigation
        /// It loops through the List and copies.
        /// </summary>
        /// <param name="list">An ArrayList that contains a collection of MenuItems</param>
        /// <returns>An ArrayList containing the roles defined for each MenuItem</returns>
        public static ArrayList GetAllSpecifiedRoles(ArrayList list)
        {
            ArrayList rolesSoFar = new ArrayList();

            // Each element of list must itself be an ArrayList of MenuItems, meaning a list of
            // menus. Null sub-lists are skipped.
            foreach (ArrayList subList in list)
            {
                if (subList != null)
                {
                    GetAllSpecifiedRoles(subList, ref rolesSoFar);
                }
            }

            return rolesSoFar;
        }

        /// <summary>
        /// This method takes in an list and an ArrayList that is being appended with all the roles that
        /// existed with each menu and sub menu - This method then recursively checks if a menuItem is
        /// inside a list, and if so, it checks it's roles and adds it to rolesSoFar then calls itself again.
        /// </summary>
        /// <param name="list">An ArrayList containing a collection of MenuItems</param>
        /// <param name="rolesSoFar">An Array list that is being referenced for the roles being analyzed</param>
        public static void GetAllSpecifiedRoles(ArrayList list, ref ArrayList rolesSoFar)
        {
            foreach (MenuItem item in list)
            {
                foreach (string role in item.allowedRoles)
                {
                    // Roles are kept once each, in the order they are first seen, depth-first.
                    if (! rolesSoFar.Contains(role))
                    {
                        rolesSoFar.Add(role);
                    }
                }

                if (item.HasChildren())
                {
                    GetAllSpecifiedRoles(item.children, ref rolesSoFar);
                }
            }
        }

        /// <summary>
        /// This method takes in a list of MenuItems and a string of allowed roles and returns a list of
        /// allowed menu items based on what the user has.
        /// </summary>
        /// <param name="list">An ArrayList containing a collection of MenuItems</param>
        /// <param name="allowedRolesStr">The roles the user allowed</param>
        /// <returns>An ArrayList containing the allowed menus and submenus</returns>
        public static ArrayList GetAllowedMenuItems(ArrayList list, string allowedRolesStr)
        {
            // "*" skips filtering and returns the same list instance, not a copy.
            if ("*" == allowedRolesStr)
            {
                if (list == null)
                {
                    return new ArrayList(); // return a new empty one
                }
                
                return list; // return straight across
            }

            string[] allowedRoles = ExtractAllowedRoles(allowedRolesStr);

            return GetAllowedMenuItems(list, allowedRoles);
        }

        /// <summary>
        /// This method is an encapsulation method for GetAllowedMenuItems - It also takes in a list and 
        /// an array of allowed roles and loops through them and checks if this item is allowed and creates
        /// a list containing the allowed menu items
        /// </summary>
        /// <param name="list">An ArrayList containing a collection of MenuItems</param>
        /// <param name="allowedRoles">An array of strings containing the roles allowed for the specified menuitems</param>
        /// <returns>An ArrayList containing the allowed menus and submenus</returns>
        public static ArrayList GetAllowedMenuItems(ArrayList list, string[] allowedRoles)
        {
            ArrayList allowedItems = new ArrayList();

            if (list != null)
            {
                foreach (MenuItem item in list)
                {
                    if (item.Allows(allowedRoles))
                    {
                        // This replaces the children of the item that was passed in, so the input
                        // tree itself is pruned in place. A child whose parent is not allowed is
                        // dropped along with the parent.
                        item.children = GetAllowedMenuItems(item.children, allowedRoles);
                        allowedItems.Add(item);
                    }
                }
            }

            return allowedItems;
        }

        #endregion

        #region Primary Menu Methods

        /// <summary>
        /// Only items with nestedLevel at or below displayDepth are rendered, and each one gets a
        /// top tab plus its submenu definition. list must not be null, because it is enumerated
        /// directly.
        /// </summary>
        public virtual string GetPrimaryMenuHtml(ArrayList list, string templatePath, string topTemplateName, string subTemplateName, string currentPage, int displayDepth)
        {
            StringBuilder sb = new StringBuilder();
            StringBuilder menuTabSb = new StringBuilder();
            StringBuilder menuDefsSb = new StringBuilder();

            foreach (MenuItem item in list)
            {
                if (item.nestedLevel <= displayDepth)
                {
                    string urlTag = string.Empty;

                    if (item.navigationUrl != null && item.navigationUrl.Trim().Length > 0)
                    {
                        urlTag = string.Format("url={0};", item.navigationUrl);
                    }

                    string navIdTag = string.Empty;

                    if (item.IsSelected)
                    {
                        // The current page comes from the request, so it is JavaScript-string
                        // encoded before it is placed inside the quoted aI argument.
                        navIdTag = string.Format("pagematch={0};", XssFilterCurrentPage(currentPage));
                    }
                    // showmenu= must equal the NAME that GetPrimaryMenuHtmlNested gives the
                    // submenu on the next line, which is the same prefix plus the item text. An
                    // item whose IsEnabled is false gets "type=disabled;".
                    menuTabSb.AppendFormat("aI(\"showmenu={0};text={1};{5}{4}{2}{3}\");\r\n", _primaryMenuPrefix + item.TextToDisplay, FormatDisplayTextwithHotKey(item.hotkey, item.TextToDisplay), urlTag, navIdTag, GetHotKey(item.hotkey), item.IsEnabled ? string.Empty : "type=disabled;");
                    string subMenuText = GetPrimaryMenuHtmlNested(item.TextToDisplay, _primaryMenuPrefix, item.children, templatePath, subTemplateName, true, displayDepth);
                    menuDefsSb.AppendFormat("{0}\r\n", subMenuText);
                }
            }

            var stg = new StringTemplateGroup(templatePath);
            {
                var st = stg.GetInstanceOf(topTemplateName);
                st.SetAttribute("TOP_LEVEL_TABS", menuTabSb);
                st.SetAttribute("MENU_DEFS", menuDefsSb);

                sb.Append("<script language=\"javascript\" type=\"text/javascript\">");
                sb.Append(st.ToString());
                // drawMenus() runs right after the template output, so the template has to define
                // everything it calls before this point.
                sb.Append(" drawMenus();</script>");

                return sb.ToString();
            }
        }

        public static string XssFilterCurrentPage(string currentPage)
        {
            string retVal = currentPage;
            retVal = HttpUtility.JavaScriptStringEncode(retVal);
            return retVal;
        }

        public static string GetSinglePrimaryMenuHtml(MenuItem mi, string controlPrefix, string templatePath)
        {
            return string.Format("aI(\"showmenu={2};text={0};url={1};{3}\");\r\n", mi.TextToDisplay, mi.navigationUrl, _primaryMenuPrefix + mi.TextToDisplay, mi.IsEnabled ? string.Empty : "type=disabled;");
        }

        public static string GetPrimaryMenuHtmlNested(string parentMenuName, string controlPrefix, ArrayList list, string templatePath, string subTemplateName, int displayDepth)
        {
            return GetPrimaryMenuHtmlNested(parentMenuName, controlPrefix, list, templatePath, subTemplateName, false, displayDepth);
        }

        /// <summary>
        /// Builds one submenu definition from the sub template. Its NAME is controlPrefix plus
        /// parentMenuName, its ITEMS are the aI(...) calls, and any deeper submenu definitions go
        /// into NEXT_MENU. The topLevel flag is not read here.
        /// </summary>
        public static string GetPrimaryMenuHtmlNested(string parentMenuName, string controlPrefix, ArrayList list, string templatePath, string subTemplateName, bool topLevel, int displayDepth)
        {
            StringBuilder menuItemsSb = new StringBuilder();
            StringBuilder menuDefsSb = new StringBuilder();

            const string CLASS_BLUE = "offclass=pfsSubMenuItemBlueOff;onclass=pfsSubMenuItemBlue;";

            const string CLASS_GRAY = "offclass=pfsSubMenuItemGrayOff;onclass=pfsSubMenuItemGray;";

            const string DIVIDER_BLUE = "offclass=pfsMenuDividerBlue;";

            const string DIVIDER_GRAY = "offclass=pfsMenuDividerGray;";
            string textStyle = "";
            string textDivider = "";

            foreach (MenuItem item in list)
            {
                if (item.nestedLevel <= displayDepth)
                {
                    string urlTag = "";

                    if (item.navigationUrl == null || item.navigationUrl.Length == 0)
                    {
                        // Entries without a URL get the default pointer, so they do not look
                        // clickable. The leading ';' is harmless even when url= is empty.
                        urlTag = ";pointer=default;";
                    }

                    // At the deepest displayed level a parent is drawn as a plain leaf, so no
                    // submenu definition is emitted past displayDepth.
                    if (item.HasChildren() && item.nestedLevel != displayDepth)
                    {
                        if (textStyle.Equals(""))
                        {
                            textStyle = CLASS_GRAY;
                        }
                        // Submenu names are made from the chain of ancestor texts joined by '_'.
                        // Example: "Admin" then "Users" gives the name "Admin_Users", which the
                        // script receives with the prefix in front. This name must match between
                        // the showmenu= reference and the NAME of the definition built by the
                        // recursive call.
                        string newPrefix = parentMenuName + "_" + item.TextToDisplay;

                        menuItemsSb.AppendFormat("aI(\"text={0};url={1};showmenu={2};{6}{5}{3}{4}\");\r\n", FormatDisplayTextwithHotKey(item.hotkey, item.TextToDisplay), item.navigationUrl, controlPrefix + newPrefix, textStyle, urlTag, GetHotKey(item.hotkey), item.IsEnabled ? string.Empty : "type=disabled;");

                        menuDefsSb.AppendFormat("{0}\r\n", GetPrimaryMenuHtmlNested(newPrefix, controlPrefix, item.children, templatePath, subTemplateName, displayDepth));
                    }
                    else
                    {
                        if (item.IsDivider())
                        {
                            // Consecutive dividers alternate between the gray and the blue class
                            // pairs, and the first divider is always gray. Every plain item after
                            // a divider takes that divider's colour until the next divider.
                            if (textDivider.Equals(DIVIDER_BLUE) || textStyle.Equals(""))
                            {
                                textStyle = CLASS_GRAY;
                                textDivider = DIVIDER_GRAY;
                            }
                            else
                            {
                                textStyle = CLASS_BLUE;
                                textDivider = DIVIDER_BLUE;
                            }
                            menuItemsSb.AppendFormat("aI(\"text={0};{1}pointer=default;{2}\");\r\n", FormatDisplayTextwithHotKey(item.hotkey, item.TextToDisplay), textDivider, GetHotKey(item.hotkey));
                        }
                        else
                        {
                            if (textStyle.Equals(""))
                            {
                                textStyle = CLASS_GRAY;
                            }

                            // Items in the secondary menu drop the colour classes, so a divider
                            // never restyles them.
                            if (controlPrefix.Equals(_secondaryMenuPrefix))
                            {
                                textStyle = "";
                            }

                            // ';' separates options inside the aI string, so a ';' inside the URL
                            // is escaped as %3B to stop it ending the url= value early.
                            menuItemsSb.AppendFormat("aI(\"text={0};url={1};{4}{2}{3}{5}\");\r\n", FormatDisplayTextwithHotKey(item.hotkey, item.TextToDisplay), item.navigationUrl == null ? "" : item.navigationUrl.Replace(";","%3B"), textStyle, urlTag, GetHotKey(item.hotkey), item.IsEnabled ? string.Empty : "type=disabled;");
                        }
                    }
                }
            }

            var stg = new StringTemplateGroup(templatePath);
            {
                var st = stg.GetInstanceOf(subTemplateName);
                st.SetAttribute("NAME", controlPrefix + parentMenuName);
                st.SetAttribute("ITEMS", menuItemsSb);
                st.SetAttribute("NEXT_MENU", menuDefsSb);

                string toReturn = st.ToString();
                return toReturn;
            }
        }
        private static string GetHotKey(string hkString)
        {
            // An empty result leaves no hotkey segment in the aI(...) option string. Otherwise the
            // segment always ends in ';' so it can sit between other "name=value;" pairs.
            if(hkString != null && hkString != "")
                return "hotkey=" + hkString.ToUpper() + ";";
            else return "";
        }

        private static string FormatDisplayTextwithHotKey(string hkString, string textToDisplay)
        {
            if (hkString != null && hkString != "")
            { 
                
                // IndexOf here is culture-sensitive and case-sensitive, so the uppercase form and
                // the lowercase form are each searched for on their own.
                if (textToDisplay.IndexOf(hkString.ToUpper()) > -1 || textToDisplay.IndexOf(hkString.ToLower()) > -1)
                {
                    string lc = hkString.ToLower();
                    int index = textToDisplay.IndexOf(lc);
                    // An uppercase match takes priority over a lowercase one. Example: for hotkey
                    // "s" in "Status", the "S" at index 0 is underlined, not the later "s".
                    if (textToDisplay.IndexOf(hkString.ToUpper()) > -1)
                    {
                        lc = hkString.ToUpper();
                        index = textToDisplay.IndexOf(lc);
                    }
                    string first = textToDisplay.Substring(0, index);
                    string newChar = "<u>" + lc + "</u>";
                    // Splice out exactly one character at index and put the underlined hotkey in
                    // its place, so the text length grows by 7. Example: text "Reports" with
                    // hotkey "p" gives "Re<u>p</u>orts".
                    string second = textToDisplay.Substring(index + 1, textToDisplay.Length - index - 1);
                    textToDisplay = first + newChar + second;

                }
                else
                {
                    // When the hotkey letter does not occur in the text, the key is appended in
                    // brackets instead. Example: "Home" with hotkey "x" becomes "Home [X]".
                    textToDisplay = textToDisplay + " [" + hkString.ToUpper() + "]";
                }
            }
            return textToDisplay;
        }
        #endregion
        #region No-Script Menu Building
        
        /// <summary>
        /// This method returns the primary menu html for displaying if a user does not have browser script enabled. 
        /// This is called on the HTML Users Guide Page
        /// </summary>
        /// <param name="list">An ArrayList containing a collection of MenuItems</param>
        /// <param name="currentPage">The current page the user is browsing (Determines the state of the menuTab)</param>
        /// <returns>A StringBuilder with the NoScripted Menu html</returns>
        public static string GetPrimaryMenuNoScriptHtml(ArrayList list, string currentPage)
        {
            StringBuilder sb = new StringBuilder();

            foreach (MenuItem item in list)
            {
                string urlTag = "#";
                
                if (item.navigationUrl != null && (item.navigationUrl.Trim()).Length > 0)
                {
                    urlTag = item.navigationUrl;
                }

                // In this no-script output the URL and the text are written without HTML encoding.
                // Items without a URL link to "#".
                sb.AppendFormat("<a href=\"{0}\">{1}</a><br />", urlTag, item.TextToDisplay);
                string menuText = GetPrimaryMenuHtmlNoScriptNested(item.TextToDisplay, item.children, 1, true);
                sb.Append(menuText);
            }

            return sb.ToString();
        }

        public static string GetPrimaryMenuHtmlNoScriptNested(string parentMenuName, ArrayList list, int depth)
        {
            return GetPrimaryMenuHtmlNoScriptNested(parentMenuName, list, depth, false);
        }

        public static string GetPrimaryMenuHtmlNoScriptNested(string parentMenuName, ArrayList list, int depth, bool topLevel)
        {
            StringBuilder sb = new StringBuilder();

            foreach (MenuItem item in list)
            {
                if (0 < item.children.Count)
                {
                    // Indent is two non-breaking-space pairs per level. Example: depth 2 gives
                    // "&nbsp;&nbsp;&nbsp;&nbsp;".
                    sb.AppendFormat("{2}<a href=\"{0}\">{1}</a><br />", item.navigationUrl, item.TextToDisplay, StringUtility.Repeat("&nbsp;&nbsp;", depth));
                    
                    sb.Append(GetPrimaryMenuHtmlNoScriptNested(item.TextToDisplay, item.children, depth + 1));
                }
                else
                {
                    sb.AppendFormat("{2}<a href=\"{0}\">{1}</a><br />", item.navigationUrl, item.TextToDisplay, StringUtility.Repeat("&nbsp;&nbsp;", depth));
                }
            }

            return sb.ToString();
        }
        #endregion

        #region Secondary Menu Methods

        /// <summary>
        /// This method converts is a wrapper for 'GetPrimaryMenuNoScriptHtml'
        /// This method takes in an arrayList and a string (containing the current page) and returns
        /// a StringBuilder containing the secondary menu html NoScript version (for browsers without
        /// javascript enabled).
        /// </summary>
        /// <param name="list">An ArrayList containing a collection of MenuItems</param>
        /// <param name="currentPage">The current page the user is browsing (Determines the state of the menuTab)</param>
        /// <returns>A StringBuilder with the NoScripted Menu html</returns>
        public static string GetSecondaryMenuNoScriptHtml(ArrayList list, string currentPage)
        {
            return GetPrimaryMenuNoScriptHtml(list, currentPage);
        }

        public virtual string GetSecondaryMenuHtml(ArrayList list, string templatePath, string topTemplateName, string subTemplateName, int displayDepth)
        {
            return GetSecondaryMenuHtml(list, templatePath, topTemplateName, subTemplateName, false, displayDepth);
        }

        public static string GetSecondaryMenuHtml(ArrayList list, string templatePath, string topTemplateName, string subTemplateName, bool oneLevelOptimization, int displayDepth)
        {
            // This flat form ignores children and the templates. It writes one anchor per item,
            // with the items separated by '|'.
            if (oneLevelOptimization)
            {
                return GetOneLevelOptimizedSecondaryMenuHtml(list);
            }

            StringBuilder sb = new StringBuilder();
            StringBuilder menuDefsSb = new StringBuilder();
            StringBuilder menuTopLevelTabsSb = new StringBuilder();

            foreach (MenuItem item in list)
            {
                // Only items that have children get a showmenu= tab and a submenu definition built
                // with the secondary prefix. Any other item becomes a plain link tab.
                if (0 < item.children.Count)
                {
                    if (item.navigationUrl != null && item.navigationUrl.Trim().Length > 0)
                    {
                        menuTopLevelTabsSb.AppendFormat("aI(\"showmenu={0};text={1};url={2};{3}\");\r\n", _secondaryMenuPrefix + item.TextToDisplay, item.TextToDisplay, item.navigationUrl, item.IsEnabled ? string.Empty : "type=disabled;");
                    }
                    else
                    {
                        menuTopLevelTabsSb.AppendFormat("aI(\"showmenu={0};text={1};{2}\");\r\n", _secondaryMenuPrefix + item.TextToDisplay, item.TextToDisplay, item.IsEnabled ? string.Empty : "type=disabled;");
                    }

                    string menuDef = GetPrimaryMenuHtmlNested(item.TextToDisplay
                                                            , _secondaryMenuPrefix
                                                            , item.children
                                                            , templatePath
                                                            , subTemplateName
                                                            , displayDepth);

                    menuDefsSb.AppendFormat("{0}\r\n", menuDef);
                }
                else
                {
                    menuTopLevelTabsSb.AppendFormat("aI(\"text={0};url={1};{2}\");\r\n", item.TextToDisplay, item.navigationUrl, item.IsEnabled ? string.Empty : "type=disabled;");
                }
            }

            var stg = new StringTemplateGroup(templatePath);

            {
                var st = stg.GetInstanceOf(topTemplateName);
                st.SetAttribute("TOP_LEVEL_TABS", menuTopLevelTabsSb);
                st.SetAttribute("MENU_DEFS", menuDefsSb);

                sb.Append("<script language='javascript' type=\"text/javascript\">");
                sb.Append(st.ToString());
                sb.Append("</script>");

                return sb.ToString();
            }
        }

        #region One level optimization methods

        private const string ONE_LEVEL_ITEM_MARKUP_TEMPLATE = "<a href='{0}' class='pfsSecMenuTop'>{1}</a>|";

        /// <summary>
        /// This method is used to optimize the Secondary Menu of the PFS
        /// The PFS uses very heavy markup every time it calls for a menu item, this method
        /// uses 'simpler' markup for 'items-with-no-children' menus
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private static string GetOneLevelOptimizedSecondaryMenuHtml(ArrayList list)
        {

            StringBuilder sb = new StringBuilder();

            foreach (MenuItem item in list)
            {
                sb.AppendFormat(ONE_LEVEL_ITEM_MARKUP_TEMPLATE
                            , StringUtility.HtmlEncodeLikeDotnet4(item.navigationUrl)
                            , StringUtility.HtmlEncodeLikeDotnet4(item.displayText));
            }

            // chop off last '|'
            if (sb.Length > 0)
            {
                // This removes the trailing separator. Example: two items give
                // "<a…>A</a>|<a…>B</a>" with no '|' after B. An empty list stays empty.
                sb.Remove(sb.Length - 1, 1);
            }

            return sb.ToString();
        }

        #endregion

        /// <summary>
        /// This method is used to recursively go through an ArrayList of menu items and 
        /// generate the appropriate markup for the jQuery Tree View on a Laser Nav Menu.
        /// </summary>
        /// <param name="parentMenuName">The parent of the ArrayList (in string)</param>
        /// <param name="controlPrefix">The hidden Prefix in front of each control </param>
        /// <param name="list">An ArrayList MenuItems. A list of Menu items at one level</param>
        /// <param name="navTarget">The window target for opening new links</param> 
        /// <param name="selectedItem">The currently selected item in the navigation</param>
        /// <returns>A StringBuilder with the markup for the jQuery tree</returns>
        public static string GetLeftTreeControlHtmlNested(string parentMenuName, string controlPrefix, ArrayList list, string navTarget, string selectedItem)
        {
            StringBuilder toReturn = new StringBuilder();

            // Only the outermost call, where the name is "", opens <ul>. Nested calls get their
            // <ul> from the caller, and the outermost close comes from GetLeftTreeControlHtml or
            // GetSitemapTreeControlHtml, which append "</ul>".
            if (parentMenuName == "")
            {
                toReturn.Append("<ul>");
            }

            foreach (MenuItem item in list)
            {
                // Format the nav tag, based on a call to the MenuItem class
                string navTag = item.GetPfsNavId("LNAV");

                // An empty or null target falls back to "_self". The new value is then passed down
                // to the recursive calls.
                if (navTarget == null || navTarget.Trim() == "")
                {
                    navTarget = "_self";
                }

                if (item.IsDivider())
                {
                    toReturn.AppendFormat("<li class='fancytree-divider' id=\"{0}\"><b>{1}</b></li>"
                        , navTag
                        , item.TextToDisplay);
                }
                else
                {
                    if (item.IsPaddle())
                    {
                        // A paddle item that has a style shows only its CSS class, with no link
                        // text.
                        if(!string.IsNullOrEmpty(item.styleAttrib))
                            toReturn.AppendFormat("<li class='{0}' id=\"{1}\"><a href=\"{2}\" target=\"{3}\"></a>"
                                , item.styleAttrib, navTag, StringUtility.HtmlEncodeLikeDotnet4(item.navigationUrl)
                                , navTarget);
                        else
                            toReturn.AppendFormat("<li id=\"{0}\"><a href=\"{1}\" target=\"{2}\">{3}</a>"
                                , navTag, StringUtility.HtmlEncodeLikeDotnet4(item.navigationUrl)
                                , navTarget, item.TextToDisplay);
                    }
                    else
                    {
                        toReturn.AppendFormat("<li id=\"{0}\"><a href=\"{1}\" target=\"{2}\">{3}</a>"
                            , navTag, StringUtility.HtmlEncodeLikeDotnet4(item.navigationUrl)
                            , navTarget, item.TextToDisplay);
                    }
                
                    if (0 < item.children.Count)
                    {
                        toReturn.Append("<ul>");

                        toReturn.AppendFormat("{0}\r\n"
                            , GetLeftTreeControlHtmlNested(parentMenuName + "_" + item.TextToDisplay
                            , controlPrefix, item.children, navTarget, selectedItem));

                        toReturn.Append("</ul>");
                        // A parent's <li> is closed only after its nested <ul>, so the children
                        // sit inside the list item.
                        toReturn.Append("</li>");
                    }
                    else
                    {
                        toReturn.Append("</li>");
                    }
                }
            }
            return toReturn.ToString();
        }

        /// <summary>
        /// This method is used to generate the markup for Laser Nav, uses jQuery
        /// <remarks>This is an overloaded method</remarks>
        /// </summary>
        /// <param name="list">An ArrayList of MenuItems</param>
        /// <param name="selectedItem">Determines what item is highlighted (this item is highlighted when
        /// a user is in a certain section of the website)</param>
        /// <param name="templatePath">The base path where the PFS  templates are stored</param>
        /// <param name="templateName">The file name of the template to be called</param>
        /// <returns>A string containing the markup that is to be rendered when the laser nav tree is being loaded</returns>
        public static string GetLeftTreeControlHtml(ArrayList list, string selectedItem, string templatePath, string templateName)
        {
            return GetLeftTreeControlHtml(list, selectedItem, templatePath, templateName, "", false);
        }

        /// <summary>
        /// This method is used to generate the markup for Laser Nav, uses jQuery
        /// <remarks>This is an overloaded method</remarks>
        /// </summary>
        /// <param name="list">An ArrayList of MenuItems</param>
        /// <param name="selectedItem">Determines what item is highlighted (this item is highlighted when
        /// a user is in a certain section of the website)</param>
        /// <param name="templatePath">The base path where the PFS  templates are stored</param>
        /// <param name="templateName">The file name of the template to be called</param>
        /// <param name="disableContext">If true we show all Laser menu items, regardless of what page we're on</param>
        /// <returns>A string containing the markup that is to be rendered when the laser nav tree is being loaded</returns>
        public static string GetLeftTreeControlHtml(ArrayList list, string selectedItem, string templatePath, string templateName, bool disableContext)
        {
            return GetLeftTreeControlHtml(list, selectedItem, templatePath, templateName, "", disableContext);
        }

        /// <summary>
        /// This method is used to generate the markup for Laser Nav, uses jQuery
        /// </summary>
        /// <param name="list">An ArrayList of MenuItems</param>
        /// <param name="selectedNavId">Determines what item is highlighted (this item is highlighted when
        /// a user is in a certain section of the website)</param>
        /// <param name="templatePath">The base path where the PFS  templates are stored</param>
        /// <param name="templateName">The file name of the template to be called</param>
        /// <param name="navTarget">The window target for opening new links</param>
        /// <param name="disableContext">If true we show all Laser menu items, regardless of what page we're on</param>
        /// <returns>A string containing the markup that is to be rendered when the laser nav tree is being loaded</returns>
        public static string GetLeftTreeControlHtml(ArrayList list, string selectedNavId, string templatePath, string templateName, string navTarget, bool disableContext)
        {
            StringBuilder toReturn = new StringBuilder();
            char[] splitValues = {'_'};
            // The nav id is split on '_' and its third part names a top-level section. Example:
            // "PFS_LNAV_Reports_x" gives "Reports". With fewer than three parts nothing is
            // selected. selectedNavId must not be null.
            string[] arrSelectedItem = selectedNavId.Split(splitValues);

            /* Separate the selected nav id, to get the bit we need */
            string selectedItem = (arrSelectedItem.Length > 2) ? arrSelectedItem[2] : string.Empty; 

            if (selectedItem != null && !selectedItem.Equals(string.Empty))
            {

                foreach (MenuItem item in list)
                {
                    // The comparison is against the item text with everything except letters,
                    // digits and '_' removed. Example: "My Reports!" becomes "MyReports".
                    if (GetAlphaNumeric(item.TextToDisplay).Equals(selectedItem))
                    {
                        if (disableContext)
                        {
                            selectedItem = string.Empty;
                            break;
                        }

                        // Context mode shows only the children of the matched section, and the
                        // leading "_" marks that a match was found.
                        list = item.children;
                        selectedItem = "_" + selectedItem;
                        break;
                    }
                }

                // When no item matched, the selection is dropped and the full list is rendered.
                if (!selectedItem.StartsWith("_"))
                {
                    selectedItem = string.Empty;
                }

            }

            /*Does the actual nav tree html*/
            toReturn.Append(GetLeftTreeControlHtmlNested(""
                                                        , _leftNavPrefix + selectedItem
                                                        , list 
                                                        , navTarget
                                                        , selectedNavId));

            toReturn.Append("</ul>");

            return toReturn.ToString();
        }

        /// <summary>
        /// This method is used to get the HTML markup to display the sitemap
        /// </summary>
        /// <param name="list">An arraylist consisting of menuitems that represent the sitemap</param>
        /// <param name="selectedItem">The value used to determine where the user is in the sitemap</param>
        /// <param name="templatePath">A reference to the template path that is storing the sitemap logic (presentation layer)</param>
        /// <param name="templateName">The template name specified for the sitemap control</param>
        /// <returns>A string containing the sitemap markup</returns>
        public static string GetSitemapTreeControlHtml(ArrayList list, string selectedItem, string templatePath, string templateName, string width, string navTarget, int indexStr)
        {
            StringBuilder toReturn = new StringBuilder();
            char[] splitValues = { '_' };
            string[] arrSelectedItem = selectedItem.Split(splitValues);

            string lastpart = (arrSelectedItem.Length > 2) ? arrSelectedItem[2] : string.Empty;

            /*Sets the appropriate selected item*/
            if (lastpart != null && !lastpart.Equals(string.Empty))
            {
                foreach (MenuItem item in list)
                {
                    if (GetAlphaNumeric(item.TextToDisplay).Equals(lastpart))
                    {
                        list = item.children;
                        lastpart = "_" + lastpart;
                        break;
                    }
                }

                if (!lastpart.StartsWith("_"))
                {
                    lastpart = string.Empty;
                }

            }

            toReturn.AppendFormat("{0}\r\n", GetLeftTreeControlHtmlNested(""
                                                        , _leftNavPrefix + lastpart
                                                        , list
                                                        , navTarget
                                                        , selectedItem));
            toReturn.Append("</ul>");
            return toReturn.ToString();
        }

        /// <summary>
        /// A tool used to check if the string contains parts that are alphabetic or alphanumeric (numbers and letters; sometimes underscores)
        /// </summary>
        /// <param name="str">The string to convert in alphanumeric</param>
        /// <returns>The string in alphanumeric format</returns>
        public static string GetAlphaNumeric(string str)
        {
            // Keeps letters, digits and '_' only, so "A-1 b" becomes "A1b". str must not be null.
            StringBuilder toReturn = new StringBuilder(str.Length);
            char tempChar = new char();
            for (int i = 0; i < str.Length; i++)
            {
                tempChar = str[i];
                if(char.IsLetter(tempChar) || char.IsNumber(tempChar) || '_' == tempChar)
                    toReturn.Append(tempChar);
            }
            return toReturn.ToString();
        }
        #endregion

        /// <summary>
        /// This method is used to take in an URL and simply check if it contains a Key or not. If no key is found then it is appended
        /// with a value (also passed in as an argument). Functions as a URL/QueryString parser
        /// </summary>
        /// <param name="url">A string containing an URL (often used for navigational URL's for Menus)</param>
        /// <param name="key">The string is input as a Query String and the string key is what the search algorithm uses for finding</param>
        /// <param name="val">A string used to be attached to the key</param>
        /// <returns>A string containing the query string</returns>
        public static string AppendQueryString(string url, string key, string val)
        {
            if (url == null || url.Trim().Length == 0)
            {
                return string.Empty;
            }

            // 'javascript:' urls are "not qualified" to have appended query strings
            if (url.ToLower().StartsWith("javascript:")) 
            {
                return url;
            }

            // support anchor (hash) urls
            string anchor = string.Empty;
            // The fragment is split off first so that the new parameter goes before '#'. Example:
            // "p.aspx#top" with key k and value 1 becomes "p.aspx?k=1#top".
            int index = url.IndexOf("#");
            if (index != -1)
            {
                anchor = url.Substring(index);
                url = url.Substring(0, index);
            }

            string keyVal = key + "=" + val;

            // This is a plain substring test, so "k=1" is also found inside "kk=10" and nothing is
            // appended in that case. A different value for the same key is appended as a second
            // parameter.
            if (-1 == url.IndexOf(keyVal))
            {
                // The choice between '&' and '?' depends only on whether '?' already appears
                // anywhere in the URL.
                if (-1 != url.IndexOf("?"))
                {
                    return url + "&" + keyVal + anchor;
                }
                else
                {
                    return url + "?" + keyVal + anchor;
                }
            }

            return url + anchor;
        }

        /// <summary>
        /// This method is used to convert a string into it's respective base64
        /// This method is used mainly for encoding query strings
        /// </summary>
        /// <param name="strToEncode">The string to encode into base64</param>
        /// <returns>A string containing the base64 format for the string given</returns>
        public static string ToBase64(string strToEncode)
        {
            // The string is UTF-8 encoded before Base64. Standard Base64 output can contain '+',
            // '/' and '=', so it needs URL-encoding before it goes into a query string.
            return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(strToEncode));
        }

        public static string FromBase64(string strToDecode)
        {
            return System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(strToDecode));
        }

        /// <summary>
        /// This method is a special version of GetLeftTreeControlHtml that is used to 
        /// make the sitemap expandable
        /// </summary>
        /// <param name="mc">A reference to the MenuController (interacts with the menu.SiteMap.config)</param>
        /// <param name="list">An ArrayList of MenuItems representing what items are going to be displayed in the sitemap</param>
        /// <param name="templatePath">A reference to the path where the PFS templates are saved (presentation)</param>
        /// <param name="templateName">The template name to utilize</param>
        /// <param name="navTarget">Used to determine what window/frame to open a page in (_self, _blank, are common strings here)</param>
        /// <param name="additionalJs">An arraylist of JavaScripts used for accomplishing various things</param>
        /// <param name="userRolesString">The user's roles (a string since this function is called on a HTML page)</param>
        /// <param name="csrm">Reference to the ConsolidatedClientScriptManager that is used to instantiate various clients throughout the PFS</param>
        /// <returns>A string containing the sitemap markup</returns>
        public static string GetSitemapControlHtml(MenuController mc, ArrayList list, string templatePath, string templateName, string navTarget, ArrayList additionalJs, string userRolesString, ConsolidatedClientScriptManager csrm)
        {
            if (!mc.IsSiteMapDefined())
            {
                return "<p class='pfsErrorMessage'>We apologize for the inconvenience but our sitemap hasn’t been defined currently in the portal definition.</p>";
            }

            string toReturn = string.Empty;
            SiteMapDefinition siteMapDefinition = mc.GetSiteMapDefinitionFilteredByRole(userRolesString);
            StringTemplateGroup stg = new StringTemplateGroup(templatePath);

            StringBuilder scriptMarkup = GetScriptMarkup(new StringBuilder(), additionalJs, csrm);

            // indicator to add search functionality
            if (siteMapDefinition.IsSearchAvailable(templatePath))
            {
                var stSearch = stg.GetInstanceOf("siteMapMain");
                scriptMarkup.Append(stSearch.ToString());
            }

            scriptMarkup.Append("<div id='pfsMySiteMapText'>");
            scriptMarkup.Append("<div class='pfsSiteMapMinWidth'><!-- --></div>");

            // initTrail counts the tree slots that have been emitted. It numbers the PFS_SITEMAP
            // element ids and sets how many expandTreeN and collapseTreeN calls GetInitScript
            // writes, so the two must stay in step.
            int initTrail = 0;
            int siteMapMaxCol = siteMapDefinition.GetSiteMapMaxCol();
            int siteMapMaxRow = siteMapDefinition.GetSiteMapMaxRow();

            for (int i = 1; i <= siteMapMaxRow; i++)
            {
                //Check to ensure that a row has something that we are trying to display, 
                //we don't want to display empty pockets in the sitemap
                if (AreChildrenAvailableForSection(list, siteMapMaxCol, i, siteMapDefinition))
                {
                    string tbName1 = siteMapDefinition.GetTabName(i);
                    scriptMarkup.Append(GetHeaderTabHtml(stg, tbName1, templatePath));
                    scriptMarkup.Append("<table class='pfsSiteMapTopTable'><tr>");

                    for (int j = 1; j <= siteMapMaxCol; j++)
                    {
                        string navId = string.Empty;
                        string columnHeader = "";

                        ArrayList subMenuItem = new ArrayList();

                        string itemID = siteMapDefinition.GetHeaderText(i, j);
                        foreach (MenuItem item in list)
                        {
                            //This is checking if the item is part of the sitemap, since the 'list' contains the whole tree, we need to check which ones are part of the sitemap
                            if (item.headerText == itemID)
                            {
                                if(item.HasChildren())
                                {
                                    subMenuItem.Add(item);
                                    columnHeader = item.headerText;
                                    // A column counts only when its header item has children. Only
                                    // the first item with a matching header is taken.
                                    initTrail = initTrail + 1;
                                    navId = item.GetPfsNavId("LNAV");
                                    break;
                                }
                            }
                        }

                        string width1 = siteMapDefinition.GetColumnWidth(i, j);
                        //Here we generate the HTML for the two cases, if we have default width (0) or fixed width 
                        string tdClass = "pfsSiteMapTD";
                        // Because this tests the running count across all rows, the last-column
                        // class depends on the slots counted so far and not only on j.
                        if (initTrail % siteMapMaxCol == 0)
                            tdClass = "pfsSiteMapTDLastCol";
                        if (columnHeader == "") //The trick here is to append empty elements of equal width so that the sitemap is homogenouis (even if it has empty sections)
                        {
                            // Empty columns also advance the count, so even an empty cell gets its
                            // own numbered div id and its own expand/collapse call.
                            initTrail = initTrail + 1;
                            scriptMarkup.AppendFormat("<td class='{0}' valign=top width='{1}'><div class='{2}'>{3}</div><div id='{4}' class='{5}' width='{1}'  /></td>\r\n", "pfsSiteMapTDLastCol", width1, "pfsHeaderContainerSiteMapLastCol", string.Empty, "PFS_SITEMAP" + initTrail.ToString(), "PFS_SITEMAP");
                        }
                        else
                        {
                            scriptMarkup.AppendFormat("<td class='{0}' valign=top width='{1}'><div class='{2}'><div class='pfsNavHeaderSiteMap'>{3}</div></div><div id='{4}' class='{5}' width='{1}' /></td>\r\n", tdClass, width1, "pfsHeaderContainerSiteMap", columnHeader, "PFS_SITEMAP" + initTrail.ToString(), "PFS_SITEMAP");
                        }

                        //Calling GTNH to generate the sitemap tree markup
                        toReturn = toReturn + Environment.NewLine +  GetSitemapTreeControlHtml(subMenuItem
                                                        , navId
                                                        , templatePath
                                                        , templateName, width1, navTarget, initTrail);
                    }

                    scriptMarkup.Append("</tr></table>");
                }
            }

            scriptMarkup.Append("</div>");//closing text div

            toReturn = toReturn + Environment.NewLine +  GetInitScript(initTrail);

            scriptMarkup.Append(toReturn);
            

            return scriptMarkup.ToString();
        }

        /// <summary>
        /// This method is a special version of GetLeftTreeControlHtml that is used to 
        /// make the sitemap expandable: This method uses div tags to make a better layout
        /// <remarks>see also: GetSitemapControlHtml</remarks>
        /// </summary>
        /// <param name="mc">A reference to the MenuController (interacts with the menu.SiteMap.config)</param>
        /// <param name="list">An ArrayList of MenuItems representing what items are going to be displayed in the sitemap</param>
        /// <param name="templatePath">A reference to the path where the PFS templates are saved (presentation)</param>
        /// <param name="templateName">The template name to utilize</param>
        /// <param name="navTarget">Used to determine what window/frame to open a page in (_self, _blank, are common strings here)</param>
        /// <param name="additionalJs">An arraylist of JavaScripts used for accomplishing various things</param>
        /// <param name="userRolesString">The user's roles (a string since this function is called on a HTML page)</param>
        /// <param name="csrm">Reference to the ConsolidatedClientScriptManager that is used to instantiate various clients throughout the PFS</param>
        /// <returns>A string containing the sitemap markup</returns>
        public static string GetSitemapControlDivLayoutHtml(MenuController mc, ArrayList list, string templatePath, string templateName, string navTarget, ArrayList additionalJs, string userRolesString, ConsolidatedClientScriptManager csrm)
        {
            if (!mc.IsSiteMapDefined())
            {
                return "<p class='pfsErrorMessage'>We apologize for the inconvenience but our sitemap hasn’t been defined currently in the portal definition.</p>";
            }

            SiteMapDefinition siteMapDefinition = mc.GetSiteMapDefinitionFilteredByRole(userRolesString);

            StringBuilder scriptMarkup = GetScriptMarkup(new StringBuilder(), additionalJs, csrm);

            int initTrail = 0;
            int siteMapMaxCol = siteMapDefinition.GetSiteMapMaxCol();
            int siteMapMaxRow = siteMapDefinition.GetSiteMapMaxRow();

            scriptMarkup.Append("<div class='sitemapContainer'>");
            scriptMarkup.AppendFormat("<div class='expandCollapseAllContainer'><span class='expandCollapseAll'><a class='expandAll' href='javascript:Expand();'>Expand All</a> | <a class='collapseAll' href='javascript:Collapse();'>Collapse All</a></span></div>");

            for (int i = 1; i <= siteMapMaxRow; i++)
            {
                //Check to ensure that a row has something that we are trying to display, 
                //we don't want to display empty pockets in the sitemap
                if (AreChildrenAvailableForSection(list, siteMapMaxCol, i, siteMapDefinition))
                {
                    scriptMarkup.AppendFormat("<div class='pfsSiteMapTRContainer'><div class='pfsSiteMapTR'>");
                    for (int j = 1; j <= siteMapMaxCol; j++)
                    {
                        string navId = string.Empty;
                        string columnHeader = "";
                        ArrayList subMenuItem = new ArrayList();
                        string itemID = siteMapDefinition.GetHeaderText(i, j);
                        foreach (MenuItem item in list)
                        {
                            if (item.headerText == itemID)
                            {
                                if (item.HasChildren())
                                {
                                    subMenuItem.Add(item);
                                    columnHeader = item.headerText;
                                    initTrail = initTrail + 1;
                                    navId = item.GetPfsNavId("LNAV");
                                    break;
                                }
                            }
                        }
                        string width1 = siteMapDefinition.GetColumnWidth(i, j);
                        // Unlike the table layout, this layout skips empty columns entirely, so
                        // initTrail counts only the columns that are filled.
                        if (columnHeader != "") //The trick here is to append empty elements of equal width so that the sitemap is homogenouis (even if it has empty sections)
                        {
                            scriptMarkup.AppendFormat("<div class='pfsSiteMapTD'><div class='pfsHeaderContainerSiteMap'><div class='pfsNavHeaderSiteMap'>{0}</div></div><div id='tree{1}' class='PFS_SITEMAP'>\r\n", columnHeader, initTrail.ToString());

                            StringTemplateGroup stg = new StringTemplateGroup(templatePath);
                            StringTemplate st = stg.GetInstanceOf(templateName);
                            // When no width is configured the left-nav width of 142 is used.
                            // GetSitemapTreeControlHtml does not read the width it is given.
                            if (width1 == null || width1.Length <= 0)
                                width1 = _leftNavWidth.ToString();
                            // The template instance gets ID equal to the current count, which
                            // matches the tree{N} div id written just above.
                            st.SetAttribute("ID", initTrail.ToString());
                            scriptMarkup.Append(st.ToString());
                            scriptMarkup.Append(GetSitemapTreeControlHtml(subMenuItem
                                                            , navId
                                                            , templatePath
                                                            , templateName, width1, navTarget, initTrail));
                            scriptMarkup.AppendFormat("</div></div>");
                        }
                    }
                    scriptMarkup.AppendFormat("</div></div>");
                }
            }
            scriptMarkup.Append("</div>");//closing text div

            scriptMarkup.Append(GetInitScript(initTrail));
            return scriptMarkup.ToString();
        }

        private static StringBuilder GetScriptMarkup(StringBuilder sb, ArrayList scripts, ConsolidatedClientScriptManager csrm)
        {
            sb = sb == null ? new StringBuilder() : sb;
            

            if (csrm != null)
            {
                // Includes are registered on a clone of the manager, so the sitemap's scripts do
                // not get added to the page-wide manager. The file name without its extension
                // serves as the registration key, so two scripts with the same base name clash.
                var tempCsrm = csrm.Clone(csrm.CurrentContext);
                
                foreach (string script in scripts)
                {
                    tempCsrm.RegisterClientScriptInclude(System.IO.Path.GetFileNameWithoutExtension(script), script);
                }

                sb.Append(tempCsrm.GenerateClientScriptIncludesMarkup());
            }
            else
            {
                foreach (string script in scripts)
                {
                    sb.AppendFormat("<script language=\"javaScript\" src=\"{0}\" type=\"text/javascript\"></script>\r\n", script);
                }
            }

            return sb;
        }

        /// <summary>
        /// This method check if child items exists to be added to a row in the sitemap
        /// (we don't want to add empty rows)
        /// </summary>
        /// <param name="list">An ArrayList of MenuItems; check if a non-null MenuItem exists in this row</param>
        /// <param name="maxCols">The number of columns in the sitemap</param>
        /// <param name="row">The number of rows in the sitemap</param>
        /// <param name="siteMapDef">A reference that gives access to the lists in the sitemap.config</param>
        /// <returns>Returns a boolean result - True if children are available; false if no children are</returns>
        private static bool AreChildrenAvailableForSection(ArrayList list, int maxCols, int row, SiteMapDefinition siteMapDef)
        {
            for (int j = 1; j <= maxCols; j++)
            {
                string itemID = siteMapDef.GetHeaderText(row, j);
                foreach (MenuItem item in list)
                {
                    if (item.headerText == itemID)
                    {
                        if (item.children.Count > 0)
                            return true;
                    }
                }
            }
            return false;
        }

        public static void GetHeaderTabHtmlString(string tabName, ref string tab, ref string lineBelowTab, string templatePath)
        {
            if (tabName != null && tabName.Trim() != "")
            {
                // The tab markup depends on which theme name appears in the template path. With
                // neither "ITU" nor "FTM" in the path, tab stays unchanged while the line below
                // the tab is still set.
                if (templatePath.IndexOf("ITU") != -1)
                {
                    tab = "<td class='pfsCenterColTitle'>" + tabName + "</td>";
                }
                else if (templatePath.IndexOf("FTM") != -1)
                {
                    tab = "<td class='pfsCenterColTitle'>" + tabName + "</td><td class='pfsCenterTabCorner'></td>";
                }
                lineBelowTab = "<td class='pfsCenterGradients' colspan='3' ></td>";
            }

        }
        
        /// <summary>
        /// This method uses string templates to generate the html markup for the sitemap tab on top of the template
        /// </summary>
        /// <param name="stg">The string template group holding the sitemap tab template</param>
        /// <param name="tabName">The name of the tab being created for this section of code</param>
        /// <param name="templatePath">A reference to the templatepath location - contains the html markup for the tab</param>
        /// <returns></returns>
        private static string GetHeaderTabHtml(StringTemplateGroup stg, string tabName, string templatePath)
        {
            var st = stg.GetInstanceOf("siteMapTab");
            string tab = "";
            string lineBelowTab = "";
            GetHeaderTabHtmlString(tabName, ref tab, ref lineBelowTab, templatePath);
            st.SetAttribute("TAB", tab);  
            st.SetAttribute("LINEBELOWTAB", lineBelowTab);
            return st.ToString();
        }

        /// <summary>
        /// This method appends initial javascripts for helping the sitemap expand/collapse on startup
        /// Without this, the sitemap would not be expandable and would not function - since it needs
        /// to generate the markup for the expandable section but not show the markup 'So the user can expand/collapse'
        /// as needed
        /// </summary>
        /// <param name="initTrail">An integer value that shows the 'trail of parent and siblings to return to'</param>
        /// <returns>Returns a stringBuilder containing the initialization scripts for each sitemap tree that it must expand or collapse</returns>
        private static StringBuilder GetInitScript(int initTrail)
        {
            // Writes Expand() and Collapse() functions that call expandTree1 through expandTreeN,
            // and the same for collapseTree. With N of 0 the function bodies are empty.
            StringBuilder toReturn = new StringBuilder();
            toReturn.Append("<script type='text/javascript'>");
            toReturn.Append("function Expand() {");
            for (int i = 1; i <= initTrail; i++)
                toReturn.Append("expandTree").Append(i).Append("();");
            toReturn.Append("}\n");
            toReturn.Append("function Collapse() {");
            for (int i = 1; i <= initTrail; i++)
                toReturn.Append("collapseTree").Append(i).Append("();");
            toReturn.Append("}\n");
            toReturn.Append("</script>");
            return toReturn;
        }

        #region Font Controls

        public virtual string GetFontSizeControlAsHtml()
        {
            string html = "<div class=\"pfsFontSizer\" id=\"pfsFontSizer\"><span class=\"pfsFontSizeText\">Text Size:</span>";
            html += "<a class=\"pfsFontSizeLetter\" onmouseover=\"textimageSwapper('small','on')\" onmouseout=\"textimageSwapper('small','off')\" href=\"javascript:setFontStyleSheet('small')\"><img id=\"smallTextImage\" src=\"PortalWebResource.axd?n=/theme/ITU/images/smallUnselected.gif\" border=\"0\" alt=\"small\" /></a>";
            html += "<a class=\"pfsFontSizeLetter\" onmouseover=\"textimageSwapper('medium','on')\" onmouseout=\"textimageSwapper('medium','off')\" href=\"javascript:setFontStyleSheet('medium')\"><img id=\"mediumTextImage\" src=\"PortalWebResource.axd?n=/theme/ITU/images/mediumUnselected.gif\" border=\"0\" alt=\"medium\" /></a>";
            html += "<a class=\"pfsFontSizeLetter\" onmouseover=\"textimageSwapper('large','on')\" onmouseout=\"textimageSwapper('large','off')\" href=\"javascript:setFontStyleSheet('large')\"><img id=\"largeTextImage\" src=\"PortalWebResource.axd?n=/theme/ITU/images/largeUnselected.gif\" border=\"0\" alt=\"large\" /></a>";
            html += "</div>";
            return html;
        }

        /// <summary>
        /// Wraps the same markup as GetFontSizeControlAsHtml in a LiteralControl, so an override of
        /// that method changes this control as well.
        /// </summary>
        public virtual System.Web.UI.Control GetFontSizeControl()
        {
            string html = this.GetFontSizeControlAsHtml();
            System.Web.UI.LiteralControl control = new System.Web.UI.LiteralControl(html);

            return control;
        }

        #endregion
    }
}
