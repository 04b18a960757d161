/*
 * Describes one navigation menu entry as a plain property bag: every property reads and writes its
 * own private field directly, with no checks, conversion or side effects. The
 * System.ComponentModel attributes (DefaultProperty, Description, DefaultValue, ReadOnly) only
 * give designers and property grids text and defaults to show. They do not change what the getters
 * and setters do at run time. The nested banner_Styles enum lists the banner backgrounds that
 * BannerClass can hold.
 */
using System.ComponentModel;

namespace Midebex.Enterprise.PortalFramework
{
    // Menu Item Properties
    [DefaultProperty("Menu Item Properties")]
    public class MenuItemProperties
    {
        private string _id;
        private string displayText;
        /// <summary>
        /// Starts false, so a newly constructed item is disabled until Enable is set.
        /// </summary>
        private bool _enable;
        private string _title;
        /// <summary>
        /// Kept as text; nothing in this class parses or validates it, so any string is accepted,
        /// including one that is not a number.
        /// </summary>
        private string displayWeight;
        /// <summary>
        /// This Description sits on the private field, so reflection over the public
        /// ConditionalDisplayText property, as a property grid does, finds no description for it.
        /// </summary>
        [Description("If there are two or more display text fields that are identical use this text instead.")]
        private string conditionalDisplayText;
        private string navigationUrl;
        private string styleAttrib;
        private string headerText;
        private string _headerImage;
        private string pageMatch;
        /// <summary>
        /// Starts at none, the first enum member with value 0, until BannerClass is assigned.
        /// </summary>
        private banner_Styles _banner;
        private string _pfsNavState;

        /// <summary>
        /// DefaultValue only informs designers; the backing field itself starts as null, not as an
        /// empty string.
        /// </summary>
        [Description("This is a UniqueID For Java user. It can be user defined."), DefaultValue("")]
        public string id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        [Description("Display text")]
        public string DisplayText
        {
            get
            {
                return displayText;
            }
            set
            {
                displayText = value;
            }
        }

        [Description("Enabled")]
        public bool Enable
        {
            get
            {
                return _enable;
            }
            set
            {
                _enable = value;
            }
        }

        [Description("Tooltip to display on the left navigation.")]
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

        [Description("DisplayWeight")]
        public string DisplayWeight
        {
            get
            {
                return displayWeight;
            }
            set
            {
                displayWeight = value;
            }
        }

        public string ConditionalDisplayText
        {
            get
            {
                return conditionalDisplayText;
            }
            set
            {
                conditionalDisplayText = value;
            }
        }

        /// <summary>
        /// The setter stores the string exactly as passed, with no encoding or escaping.
        /// </summary>
        [Description("URL to navigate or javascript to execute when this is clicked.  Making XML safe not required.")]
        public string NavigationUrl
        {
            get
            {
                return navigationUrl;
            }
            set
            {
                navigationUrl = value;
            }
        }
        [Description("What is the CSS field to apply in a left navigation header situation.")]
        public string StyleAttrib
        {
            get
            {
                return styleAttrib;
            }
            set
            {
                styleAttrib = value;
            }
        }
        [Description("Left navigation header text.")]
        public string HeaderText
        {
            get
            {
                return headerText;
            }
            set
            {
                headerText = value;
            }
        }
        [Description("Left navigation header image.")]
        public string HeaderImage
        {
            get
            {
                return _headerImage;
            }
            set
            {
                _headerImage = value;
            }
        }
        [Description("Page identifier, used to identify html targets besides URLs.")]
        public string PageMatch
        {
            get
            {
                return pageMatch;
            }
            set
            {
                pageMatch = value;
            }
        }

        [Description("Banner Style Background.  None means that the banner selection is not applicable to this Menu Item."), DefaultValue("")]
        public banner_Styles BannerClass
        {
            get
            {
                return _banner;
            }
            set
            {
                _banner = value;
            }
        }

        /// <summary>
        /// ReadOnly(true) only stops designers from editing the value; the setter below is still
        /// public, so code can assign any string.
        /// </summary>
        [Description("This is a base64 encoded string that defines the tab and/or left nav. It cannot be user defined."),
        ReadOnly(true)]
        public string PfsNavState
        {
            get
            {
                return _pfsNavState;
            }
            set
            {
                _pfsNavState = value;
            }
        }

        /// <summary>
        /// none is listed first, so it is the value of any banner_Styles field that has not been
        /// set.
        /// </summary>
        public enum banner_Styles
        {
            none,
            /// <summary>
            /// The @ prefix lets the C# keyword default serve as a member name; the member's name
            /// is still default.
            /// </summary>
            @default,
            home,
            green,
            purple,
            gold,
            teal,
            darkgreen,
            lavender,
            blue,
            red,
            white
        }
    }
}
