using System;
using System.Collections;
using System.Text;
using System.Web;
using Midebex.Enterprise.PortalFramework;

namespace Midebex.Enterprise.Portal.Utilities
{
    /// <summary>
    /// This class represents a menu item, and contains other menu item children if present.
    /// This is the core navigation element in the whole framework.
    /// </summary>
    public class MenuItem
    {
        public string displayText;
        public string conditionalDisplayText;
        public bool useConditionalDisplayText;

        public string navigationUrl;
        public string contextUrl;
        public string allowedRolesStr;

        /// <summary>
        /// Role names for Allows. A null array denies everyone, and an entry of "*" admits
        /// everyone.
        /// </summary>
        public string[] allowedRoles;
        public ArrayList children;

        /// <summary>
        /// Level of menu nesting.
        /// </summary>
        public int nestedLevel;

        public string portalname;

        /// <summary>
        /// The menu (Primary | Seconday | LeftNav) this item is defined under
        /// </summary>
        public string owningMenu;
        public string styleAttrib;
        public string headerText;
        public string headerImage;

        /// <summary>
        /// The parent menu item this child belongs to.
        /// </summary>
        public MenuItem parent;
        public string pageMatch;
        public string hotkey;
        public string id;

        /// <summary>
        /// Kept as a float. The public DisplayWeight property exposes it as a string, and values
        /// are parsed with the invariant culture.
        /// </summary>
        private float _displayWeight;
        private MenuItemProperties.banner_Styles _bannerClass;

        /// <summary>
        /// This is the property of a highlighted selection
        /// </summary>
        private bool _isSelected;
        private bool _isDivider;
        private bool _isPaddle = false;

        /// <summary>
        /// Default To True.  This setting allows for disabled menu items to still be Visible in the Portal,
        /// but not available for selection.
        /// </summary>
        private bool _isEnabled = true;                       

        /// <summary>
        /// HTML window title
        /// </summary>
        private string _title;

        #region Constructors
        public MenuItem()
        {
            children = new ArrayList();
            
            //Initialize
            DisplayWeight = null;
            useConditionalDisplayText = false;
        }

        /// <summary>
        /// Test constructor (refactor to get it out of product code)
        /// </summary>
        /// <param name="displayText"></param>
        /// <param name="displayWeight"></param>
        public MenuItem(string displayText, string displayWeight)
        {
            children = new ArrayList();
            this.displayText = displayText;
            // A null weight would reach the setter's 0.5 default anyway; this makes that default
            // explicit.
            this.DisplayWeight = (displayWeight == null ? "0.5" : displayWeight);
        }
        #endregion
        /// <summary>
        /// Display weights are introduced so you can tell the framework to bias how nav
        /// element are displayed.  Not completely Implemented.  Implemented in secondary menu vs. primary menu.
        /// </summary>
        public string DisplayWeight
        {
            get
            {
                return this._displayWeight.ToString();
            }
            set
            {
                if (value == null)
                {
                    this._displayWeight = 0.5f;
                    return;
                }
                string s = value.Trim();
                if (s.Length == 0)
                {
                    this._displayWeight = 0.5f;
                    return;
                }
                // Invariant culture is tried first, so "0.5" parses on any server. If that fails,
                // the current culture is tried, which accepts "0,5" in some cultures and otherwise
                // throws FormatException.
                bool ret = float.TryParse(s, System.Globalization.NumberStyles.Any & ~System.Globalization.NumberStyles.AllowThousands,
                                System.Globalization.CultureInfo.InvariantCulture, out this._displayWeight);
                if (!ret)
                {
                    // The out parameter was already set to 0 by the failed TryParse; if Parse
                    // throws here, the stored weight is left as 0.
                    this._displayWeight = float.Parse(s);
                }
                if (this._displayWeight < 0.0f || this._displayWeight > 1.0f)
                {
                    throw new ArgumentOutOfRangeException("DisplayWeight must be between 0.0 and 1.0 inclusive!");
                }
                return;
            }
        }

        #region Manage BannerClass
        public MenuItemProperties.banner_Styles BannerClass
        {
            get { return _bannerClass; }
            set { _bannerClass = value; }
        }
        public void setBannerClassFromString(string bannerClassString)
        {
            // Matching is case-sensitive. An unknown, differently cased or null string leaves the
            // banner class unchanged instead of resetting it.
            switch (bannerClassString)
            {
                case "home":
                    _bannerClass = MenuItemProperties.banner_Styles.home;
                    break;
                case "green":
                    _bannerClass = MenuItemProperties.banner_Styles.green;
                    break;
                case "purple":
                    _bannerClass = MenuItemProperties.banner_Styles.purple;
                    break;
                case "gold":
                    _bannerClass = MenuItemProperties.banner_Styles.gold;
                    break;
                case "teal":
                    _bannerClass = MenuItemProperties.banner_Styles.teal;
                    break;
                case "darkgreen":
                    _bannerClass = MenuItemProperties.banner_Styles.darkgreen;
                    break;
                case "lavender":
                    _bannerClass = MenuItemProperties.banner_Styles.lavender;
                    break;
                case "blue":
                    _bannerClass = MenuItemProperties.banner_Styles.blue;
                    break;
                case "red":
                    _bannerClass = MenuItemProperties.banner_Styles.red;
                    break;
                case "white":
                    _bannerClass = MenuItemProperties.banner_Styles.white;
                    break;
                case "default":
                    _bannerClass = MenuItemProperties.banner_Styles.@default;
                    break;
            }
        }
        public string getBannerClassAsString()
        {
            MenuItemProperties.banner_Styles bannerClass = this._bannerClass;

            switch (bannerClass)
            {
                case MenuItemProperties.banner_Styles.home:
                    return "home";
                case MenuItemProperties.banner_Styles.green:
                    return "green";
                case MenuItemProperties.banner_Styles.purple:
                    return "purple";
                case MenuItemProperties.banner_Styles.gold:
                    return "gold";
                case MenuItemProperties.banner_Styles.teal:
                    return "teal";
                case MenuItemProperties.banner_Styles.darkgreen:
                    return "darkgreen";
                case MenuItemProperties.banner_Styles.lavender:
                    return "lavender";
                case MenuItemProperties.banner_Styles.blue:
                    return "blue";
                case MenuItemProperties.banner_Styles.red:
                    return "red";
                case MenuItemProperties.banner_Styles.white:
                    return "white";
                case MenuItemProperties.banner_Styles.@default:
                    return "default";
            }
            // Only reached if the enum holds a value with no name listed above.
            return "";

        }
        #endregion

        /// <summary>
        /// Role checking functions
        /// </summary>
        /// <param name="roles"></param>
        /// <returns></returns>
        public bool Allows(string[] roles)
        {
            if (allowedRoles == null)
                return false; //If roles are not defined, by default access is not allowed.  The reasoning (may be invalid) is that it is likely that a mistake was made if an element doesn't have roles.

            foreach (string s in allowedRoles)
            {
                if ("*".Equals(s))
                {
                    return true; //Wildcard was included, allow
                }
            }

            // Throws if roles is null while allowedRoles is non-null and has no "*".
            foreach (string s in roles)
            {
                if (AllowsIgnoringWildcard(s))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// We need this method if we need to decide whether the user has Dummy roles
        /// </summary>
        /// <param name="role"></param>
        /// <returns></returns>
        public bool AllowsIgnoringWildcard(string role)
        {
            if (allowedRoles == null)
                return false; //If roles are not defined, by default access is not allowed.  The reasoning (may be invalid) is that it is likely that a mistake was made if an element doesn't have roles.

            foreach (string aRoleInAllowedRoles in allowedRoles)
            {
                // Both an exact match and a lower-cased match are accepted, so "Admin" matches
                // "admin". ToLower uses the current culture.
                if (role.Equals(aRoleInAllowedRoles))
                {
                    return true;
                }
                if (role.ToLower().Equals(aRoleInAllowedRoles.ToLower()))
                {
                    return true;
                }
            }
            return false;
        }

        public bool Allows(string aRole)
        {
            return this.Allows(new string[] { aRole });
        }


        #region Style preference
        #region Is Selected Tests
        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; }
        }
        public bool HasSelectedChild
        {
            get
            {
                //Iterate over all children
                return IsAChildSelected(this);
            }
        }
        /// <summary>
        /// Despite the name, this also returns true when parent itself is selected, not only a
        /// descendant.
        /// </summary>
        private static bool IsAChildSelected(MenuItem parent)
        {
            if (parent.IsSelected)
            {
                return true;
            }
            foreach (MenuItem kid in parent.children)
            {
                bool foundselected = IsAChildSelected(kid);
                if (foundselected)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion Is Selected Tests

        #region IsDivider
        /// <summary>
        /// The display will render a divider to the message queue.
        /// </summary>
        /// <param name="isDivider"></param>
        /// <returns></returns>
        public bool IsDivider(string isDivider)
        {
            if (isDivider == null) { _isDivider = false; return false; }
            else if (isDivider.ToLower().Equals("true"))
            {
                _isDivider = true;
                return true;
            }
            _isDivider = false;
            return false;
        }

        public bool IsDivider()
        {
            return _isDivider;
        }
        #endregion
        
        #region IsEnabled
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { _isEnabled = value; }
        }
        #endregion
        /// <summary>
        /// JUST a COPY of isdivider method which puts &nsbp; - A HACK
        /// </summary>
        /// <param name="isPaddle"></param>
        /// <returns></returns>
        public bool IsPaddle(string isPaddle)
        {
            if (isPaddle == null) { _isPaddle = false; return false; }
            else if (isPaddle.ToLower().Equals("true"))
            {
                _isPaddle = true;
                return true;
            }

            _isPaddle = false;
            return false;
        }

        public bool IsPaddle()
        {
            return _isPaddle;
        }
        #endregion
        #region Title
        /// <summary>
        /// Title is an override to Display Text
        /// </summary>
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
            }
        }

        #endregion Title
        /// <summary>
        /// This returns a JavaScript variable name (used for NavBar Cookie tracking)
        /// built based on navigation's hierarchy.
        /// Possibly an invalid variable name if some of the underlying text fields were caused to be weird.
        /// </summary>
        /// <returns></returns>
        public string GetPfsNavId(string control)
        {
            if (parent == null)
            {
                // Ids are built from the root down, such as PFS_nav_Home_Reports. Siblings whose
                // texts reduce to the same letters, digits and underscores get the same id.
                return "PFS_" + control + "_" + GetAlphaNumeric(TextToDisplay);
            }
            return parent.GetPfsNavId(control) + "_" + GetAlphaNumeric(TextToDisplay);

        }

        public static string EncodePfsNavString(string str)
        {
            // UTF-8 to Base64 and then URL-encoding, so characters such as '+', '/' and '='
            // survive being placed in a query string or cookie.
            return HttpUtility.UrlEncode(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(str)));
        }

        /// <summary>
        /// Returns true if there is at least 1 element in the children ArrayList
        /// </summary>
        /// <returns></returns>
        public bool HasChildren()
        {
            return (0<children.Count);
        }

        #region Some Helpers
        public static string GetAlphaNumeric(string str)
        {
            StringBuilder sb = new StringBuilder(str.Length);
            for (int i = 0; i < str.Length; i++)
            {
                char c = str[i];
                if (Char.IsLetter(c) || Char.IsNumber(c) || '_' == c)
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
        #endregion Some Helpers

        public string TextToDisplay
        {
            get
            {
                if (this.useConditionalDisplayText)
                    return this.conditionalDisplayText;

                return this.displayText;
            }
        }

        /// <summary>
        /// A shallow copy: children and parent are the same objects, so the copy is still linked
        /// into the original tree. _isPaddle, _isSelected and id are not copied.
        /// </summary>
        public MenuItem Clone()
        {
            return new MenuItem()
            {
                _title = this._title,
                _displayWeight = this._displayWeight,
                _isDivider = this._isDivider,
                _isEnabled = this._isEnabled,
                allowedRoles = this.allowedRoles,
                allowedRolesStr = this.allowedRolesStr,
                children =this.children, 
                conditionalDisplayText = this.conditionalDisplayText,
                displayText = this.displayText, 
                headerText = this.headerText,
                headerImage=this.headerImage,
                navigationUrl = this.navigationUrl, 
                hotkey = this.hotkey,
                contextUrl = this.contextUrl, 
                nestedLevel = this.nestedLevel,
                owningMenu = this.owningMenu,
                parent = this.parent, 
                portalname = this.portalname, 
                styleAttrib = this.styleAttrib,
                useConditionalDisplayText = this.useConditionalDisplayText,
                pageMatch = this.pageMatch, 
                BannerClass = this.BannerClass
            };
        }
    }
}
