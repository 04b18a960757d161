/*
 * Models a portal definition that XmlSerializer reads and writes as a Portal document, and builds
 * per-role menu and banner markup from portal XML. Many settings come in pairs. One member is an
 * [XmlIgnore] property that code uses, often typed or created on demand. The other is a
 * serialize-only property that converts it to a string, or returns null so that an unset value
 * leaves its element out. BuildRoleHTML imports referenced files into the XML, records each role's
 * XPaths in the parallel arrRoleNames and arrRolePermissions lists, and returns the banner and
 * menu stylesheets. BuildRoleHTMLApplyPermissions takes such stylesheets, marks one role's
 * permitted nodes and transforms the marked XML with them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Xml;
using System.Linq;
using Midebex.Enterprise.PortalFramework.Fragments;

namespace Midebex.Enterprise.PortalFramework
{
    /// <summary>
    /// The root element is Portal. [Serializable] and the OnSerializing callback serve runtime
    /// formatter serialization. XmlSerializer uses only the Xml* attributes and does not call those
    /// callbacks.
    /// </summary>
    [Serializable]
    [XmlRoot("Portal")]
    public class PortalDefinitionV10
    {
        /// <summary>
        /// Created on the first read of Util, so a definition that never imports files or opens
        /// stylesheets never builds one.
        /// </summary>
        private PDFUtility _util;
        /// <summary>
        /// Backing flags whose setters also push the value into PortalDescription; neither flag is
        /// written to XML itself.
        /// </summary>
        private bool _displayNameFile;
        private bool _displayNameVirtual;
        private string _DNR;

        /// <summary>
        /// Relinks every page and menu to its parent before a formatter writes the object graph.
        /// </summary>
        [OnSerializing]
        public void OnSerializing(StreamingContext context)
        {
            BindParentsAndChildren();
        }

        [OnSerialized]
        public void OnSerialized(StreamingContext context)
        {
        }

        /// <summary>
        /// Walks two levels. Pages and menus directly under a tab get that tab as parent, and pages
        /// inside a menu get the menu. Nodes nested deeper, and children that are not PageNode or
        /// MenuNode, keep whatever ParentNode they had.
        /// </summary>
        private void BindParentsAndChildren()
        {
            foreach (TabNode tab in this.Tabs)
            {
                foreach (INode node in tab.ChildNodes)
                {
                    if (node is PageNode)
                    {
                        ((PageNode)node).ParentNode = tab;
                    }

                    if (node is MenuNode)
                    {
                        ((MenuNode)node).ParentNode = tab;
                        foreach (Node childNode in ((MenuNode)node).ChildNodes)
                        {
                            if (childNode is PageNode)
                            {
                                ((PageNode)childNode).ParentNode = node;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaceable through the setter; after a null is assigned, the next read creates a fresh
        /// PDFUtility.
        /// </summary>
        [XmlIgnore]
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

            set { _util = value; }
        }

        /// <summary>
        /// Setting this also creates PortalDescription if needed and copies the flag to its IsFile.
        /// Assigning a new PortalDescription later does not carry the flag over.
        /// </summary>
        [XmlIgnore]
        public bool DisplayNameFile
        {
            get
            {
                return _displayNameFile;
            }

            set
            {
                _displayNameFile = value;
                this.PortalDescription.IsFile = value;
            }
        }

        /// <summary>
        /// Same pairing as DisplayNameFile, mirrored into PortalDescription.IsVirtual.
        /// </summary>
        [XmlIgnore]
        public bool DisplayNameVirtual
        {
            get
            {
                return _displayNameVirtual;
            }

            set
            {
                _displayNameVirtual = value;
                this.PortalDescription.IsVirtual = value;
            }
        }

        /// <summary>
        /// Never returns null: a stored null is turned into an empty string on the next read, and
        /// that string is kept.
        /// </summary>
        [XmlIgnore]
        public string DNR
        {
            get
            {
                if (_DNR == null)
                {
                    _DNR = string.Empty;
                }

                return _DNR;
            }

            set
            {
                _DNR = value;
            }
        }

        [XmlElement("Name")]
        private string _name = string.Empty;

        /// <summary>
        /// XmlSerializer maps public members only, so this property is what becomes the Name
        /// element. It starts as an empty string.
        /// </summary>
        public string Name
        {
            set
            {
                _name = value;
            }
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Created on demand, so the getter never returns null and a Description element is always
        /// written.
        /// </summary>
        [XmlElement("Description")]
        public PortalDescriptionFragment PortalDescription
        {
            get
            {
                if (_description == null)
                {
                    _description = new PortalDescriptionFragment();
                }

                return _description;
            }

            set
            {
                _description = value;
            }
        }

        private PortalDescriptionFragment _description;

        [XmlElement("ParentPortal")]
        public string ParentPortal
        {
            get
            {
                return _parentPortal;
            }

            set
            {
                _parentPortal = value;
            }
        }

        private string _parentPortal;

        /// <summary>
        /// With IsNullable false, a null value leaves the element out instead of writing an xsi:nil
        /// element. The same holds for the other string settings marked this way.
        /// </summary>
        [XmlElement("SubPortalFileName", IsNullable = false)]
        public string SubPortalFileName
        {
            get
            {
                return _subPortalFileName;
            }

            set
            {
                _subPortalFileName = value;
            }
        }

        private string _subPortalFileName;

        [XmlElement("DefaultPage", IsNullable = false)]
        public string DefaultPage
        {
            get
            {
                return _defaultPage;
            }

            set
            {
                _defaultPage = value;
            }
        }

        private string _defaultPage;

        /// <summary>
        /// Created on demand like PortalDescription, so IncludeFile is always written, empty if
        /// never filled.
        /// </summary>
        [XmlElement("IncludeFile")]
        public PortalIncludeFileFragment IncludeFile
        {
            get
            {
                if (_includeFile == null)
                {
                    _includeFile = new PortalIncludeFileFragment();
                }

                return _includeFile;
            }

            set
            {
                _includeFile = value;
            }
        }

        private PortalIncludeFileFragment _includeFile;

        /// <summary>
        /// Code reads this property and gets a fragment created on demand. Serialization goes
        /// through _SerializeOnlyBannerIncludeFile instead, so the element is written only once the
        /// fragment exists. Reading this property once is enough to make an empty BannerIncludeFile
        /// element appear in the output.
        /// </summary>
        [XmlIgnore]
        public BannerIncludeFileFragment BannerIncludeFile
        {
            get
            {
                if (_bannerIncludeFile == null)
                {
                    _bannerIncludeFile = new BannerIncludeFileFragment();
                }
                return _bannerIncludeFile;
            }

            set { _bannerIncludeFile = value; }
        }

        /// <summary>
        /// Returns the raw field, so a null field keeps BannerIncludeFile out of the XML.
        /// </summary>
        [XmlElement("BannerIncludeFile")]
        public BannerIncludeFileFragment _SerializeOnlyBannerIncludeFile
        {
            get { return _bannerIncludeFile; }
            set { _bannerIncludeFile = value; }
        }

        private BannerIncludeFileFragment _bannerIncludeFile;

        /// <summary>
        /// Public field used by code; defaults to empty and is serialized through
        /// _SerializeOnlyStartPageUrl.
        /// </summary>
        [XmlIgnore]
        public string StartPageUrl = string.Empty;

        [XmlElement("start_page_url")]
        public string _SerializeOnlyStartPageUrl
        {
            // Turns an empty URL into null so that no empty start_page_url element is written.
            get { return string.IsNullOrEmpty(StartPageUrl) ? null : StartPageUrl; }
            set { StartPageUrl = value; }
        }

        /// <summary>
        /// Used to get access to refactoring. This needs to be serialized up but done so through
        /// a special property during serialization. 
        /// </summary>
        [XmlIgnore]
        public bool StartPageVal
        {
            // Unset and false both read as false; only the nullable backing field tells them
            // apart. Any assignment, even false, makes start_page_val get written.
            get { return (_startPageVal.HasValue && _startPageVal.Value); }
            set { _startPageVal = value; }
        }

        /// <summary>
        /// Used for Serialization. Our saved definition BELIEVES start_page_val to be a string but it is really a bool. Go to the
        /// serialized replace property to see that if the boolean here doesn't have a value set on it, it's considered empty and will be removed
        /// from the output.
        /// </summary>
        [XmlElement("start_page_val")]
        public string _SerializableStartPageVal 
        {
            // bool.ToString gives "True" or "False" with a capital, unlike the lower-cased flags
            // further down. Unset yields null and no element.
            get { return _startPageVal.HasValue ? _startPageVal.Value.ToString() : null; }
            // Lower-cases, then parses, so "True" and "false" both load. Text other than true or
            // false makes Convert.ToBoolean throw FormatException.
            set { StartPageVal = Convert.ToBoolean(value.ToLower()); }
        }

        /// <summary>
        /// Hold tab ids that do not have a start page. 
        /// </summary>
        [XmlElement("StartPageApplicationExceptions", IsNullable = false)]
        public string StartPageApplicationExceptions
        {
            get
            {
                return _startPageAppExceptions;
            }

            set
            {
                _startPageAppExceptions = value;
            }
        }

        /// <summary>
        /// Same on-demand pattern and fragment type as BannerIncludeFile. It is serialized through
        /// _SerializeOnlyLinkIncludeFile only when the field is set.
        /// </summary>
        [XmlIgnore]
        public BannerIncludeFileFragment LinkIncludeFile
        {
            get
            {
                if (_linkIncludeFile == null)
                {
                    _linkIncludeFile = new BannerIncludeFileFragment();
                }
                return _linkIncludeFile;
            }

            set { _linkIncludeFile = value; }
        }

        [XmlElement("LinkIncludeFile")]
        public BannerIncludeFileFragment _SerializeOnlyLinkIncludeFile
        {
            get { return _linkIncludeFile; }
            set { _linkIncludeFile = value; }
        }

        /// <summary>
        /// Null means start_page_val was never set, and the element is left out of the XML.
        /// </summary>
        private bool? _startPageVal;

        private string _startPageAppExceptions;

        private BannerIncludeFileFragment _linkIncludeFile;

        [XmlElement("LogoHyperlink", IsNullable = false)]
        public string LogoHyperlink
        {
            get
            {
                return _logoHyperLink;
            }

            set
            {
                _logoHyperLink = value;
            }
        }

        private string _logoHyperLink;

        /// <summary>
        /// Kept out of XML directly; PdfVersionCData is what writes it.
        /// </summary>
        [XmlIgnore]
        public string PdfVersion
        {
            get
            {
                return _pdfVersion;
            }

            set
            {
                _pdfVersion = value;
            }
        }

        private string _pdfVersion = "10.xR .NET";

        /// <summary>
        /// Writes PdfVersion as a CDATA section when PDFUtility.ContainsCharactersRequiringWrapping
        /// reports that it needs wrapping, otherwise as a text node. A throwaway XmlDocument serves
        /// only as the node factory on each read.
        /// </summary>
        [XmlElement("PDFVersion")]
        public System.Xml.XmlNode PdfVersionCData
        {
            get
            {
                if (PDFUtility.ContainsCharactersRequiringWrapping(PdfVersion))
                {
                    return new XmlDocument().CreateCDataSection(PdfVersion);
                }
                
                return new XmlDocument().CreateTextNode(PdfVersion);
            }
            // The setter discards what is read. Loading a file therefore leaves PdfVersion at its
            // default, and the next save writes that default again.
            set { }
        }

        [XmlElement("LastRevised")]
        public string _SerializeOnlyLastRevised
        {
            // Computed on every read: the current local time in DateTime's current-culture format,
            // then " - ", then Environment.UserName. Each save stamps the time and the account
            // that saved it.
            get { return DateTime.Now + " - " + Environment.UserName; }
            // Whatever is read from the file is dropped; the stamp is always regenerated.
            set { }
        }

        [XmlElement("TabWidth", IsNullable = false)]
        public string TabWidth
        {
            get
            {
                return _tabWidth;
            }

            set
            {
                _tabWidth = value;
            }
        }

        private string _tabWidth;

        [XmlElement("ThemeTitle", IsNullable = false)]
        public string ThemeTitle
        {
            get
            {
                return _themeTitle;
            }

            set
            {
                _themeTitle = value;
            }
        }

        private string _themeTitle;

        [XmlElement("Containers", IsNullable = false)]
        public string Containers
        {
            get
            {
                return _containers;
            }

            set
            {
                _containers = value;
            }
        }

        private string _containers;

        [XmlElement("RoleCodeRef", IsNullable = false)]
        public string RoleCodeRef
        {
            get
            {
                return _roleCodeRef;
            }

            set
            {
                _roleCodeRef = value;
            }
        }

        private string _roleCodeRef;

        [XmlElement("MaxSubPortals", IsNullable = false)]
        public string MaxSubPortals
        {
            get
            {
                return _maxSubPortals;
            }

            set
            {
                _maxSubPortals = value;
            }
        }

        private string _maxSubPortals;

        [XmlElement("AdvCookieControl")]
        public string AdvCookieControl
        {
            get
            {
                return _advCookieControl;
            }

            set
            {
                _advCookieControl = value;
            }
        }

        private string _advCookieControl;


        [XmlElement("RoleCodeOverride", IsNullable = false)]
        public string RoleCodeOverride
        {
            get
            {
                return _rolecodeOverride;
            }

            set
            {
                _rolecodeOverride = value;
            }
        }

        private string _rolecodeOverride;
        
        /// <summary>
        /// Tri-state: null means no LDAP element is written at all.
        /// </summary>
        [XmlIgnore]
        public Nullable<bool> LDAP
        {
            get { return _ldap; }
            set { _ldap = value; }
        }
        
        [XmlElement("LDAP", IsNullable = false)]
        public string LDAP_SerializableLDAP
        {
            // Nullable bool ToString gives "True" or "False"; null leaves the element out.
            get { return LDAP == null ? null : LDAP.ToString(); }
            // A null value is ignored and leaves LDAP unchanged. Convert.ToBoolean accepts true or
            // false in any letter case.
            set { if (value != null) { LDAP = Convert.ToBoolean(value); } }
        }

        private bool? _ldap = null;

        [XmlElement("DYNNONEROLE")]
        public string DynamicNoneRole
        {
            // Empty is turned into null so that no empty DYNNONEROLE element is written.
            get { return String.IsNullOrEmpty(_dynamicNoneRole) ? null : _dynamicNoneRole; }
            set { _dynamicNoneRole = value; }
        }

        private string _dynamicNoneRole;

        [XmlElement("JSESSIONID")]
        public string JSessionId
        {
            get { return _jsessionId; }
            set { _jsessionId = value; }
        }

        private string _jsessionId;

        [XmlElement("JSCRIPTURL")]
        public string JScriptURL
        {
            get { return _jscriptUrl;  }
            set { _jscriptUrl = value; }
        }

        private string _jscriptUrl;

        [XmlElement("LOADSTARTPAGE")]
        public string LoadStartPage
        {
            get { return _loadStartPage; }
            set { _loadStartPage = value; }
        }

        private string _loadStartPage;

        [XmlElement("LockNavigation", IsNullable = false)]
        public string LockNavigation
        {
            get
            {
                // Lower-cased on every read but stored as given, so "TRUE" is written out as
                // "true".
                return _lockNavigation == null ? null : _lockNavigation.ToLower();
            }

            set
            {
                _lockNavigation = value;
            }
        }

        private string _lockNavigation;

        [XmlElement("UserProfiles", IsNullable = false)]
        public string UserProfiles
        {
            get
            {
                return _userProfiles;
            }

            set
            {
                _userProfiles = value;
            }
        }

        private string _userProfiles;

        [XmlElement("SaveLogonData", IsNullable = false)]
        public string SaveLogonData
        {
            get
            {
                return _saveLogonData;
            }

            set
            {
                _saveLogonData = value;
            }
        }

        private string _saveLogonData;

        [XmlIgnore]
        public bool SubPortalOpenFull
        {
            // Same tri-state scheme as StartPageVal: unset and false both read as false.
            get { return (_subPortalOpenFull.HasValue && _subPortalOpenFull.Value); }
            set { _subPortalOpenFull = value; }
        }

        // subportalfull must be remapped to a boolean but the the definition believes it to be 
        // a string without the check.
        [XmlElement("SubPortalOpenFull")]
        public string _SerializeOnlySubPortalOpenFull
        {
            // Written in lower case, "true" or "false"; an unset value writes nothing.
            get { return _subPortalOpenFull.HasValue ? _subPortalOpenFull.Value.ToString().ToLower() : null; }
            // Convert.ToBoolean(string) returns false for null and throws FormatException for any
            // text other than true or false.
            set { SubPortalOpenFull = Convert.ToBoolean(value); }
        }

        /// <summary>
        /// Used to get access to refactoring. This needs to be serialized up but done so through
        /// a special property during serialization. 
        /// </summary>
        [XmlIgnore]
        public bool MultipleDomains
        {
            get { return (_multipleDomains.HasValue && _multipleDomains.Value); }
            set { _multipleDomains = value; }
        }

        /// <summary>
        /// Used for Serialization and Deserialization. Change the bool into a string so we can serialize it up if it is not null.
        /// </summary>
        [XmlElement("MultipleDomains")]
        public string _SerializeOnlyMultipleDomains
        {
            // Same as SubPortalOpenFull: lower case when set, omitted when unset.
            get { return _multipleDomains.HasValue ? _multipleDomains.Value.ToString().ToLower() : null; }
            set { MultipleDomains = Convert.ToBoolean(value); }
        }

        private bool? _subPortalOpenFull;

        private bool? _multipleDomains;

        [XmlIgnore]
        public Nullable<bool> HideLeftNav
        {
            get { return _hideLeftNav; }
            set { _hideLeftNav = value; }
        }

        /// <summary>
        /// Starts as false rather than null. HideLeftNav is therefore written as "false" by default
        /// and is omitted only if code assigns null.
        /// </summary>
        private bool? _hideLeftNav = false;

        [XmlElement("HideLeftNav", IsNullable = false)]
        public string _SerializeOnlyHideLeftNav
        {
            // Lower-cased text of the nullable bool; null writes nothing.
            get { return HideLeftNav == null ? null : HideLeftNav.ToString().ToLower(); }
            set 
            { 
                //getting the serialized value, if it's true, we should
                //use it and turn the ToggleMenu on!
                if (value.ToLower().Equals("true"))
                {
                    HideLeftNav = true;
                    ToggleMenu.Value = true;
                }
            }
        }

        [XmlElement("HideAllTabs", IsNullable = false)]
        public string HideAllTabs
        {
            get
            {
                // Lower-cases the stored field in place, so the field itself changes once it is
                // read. Null and empty are returned as they are.
                if (!String.IsNullOrEmpty(_hideAllTabs))
                {
                    _hideAllTabs = _hideAllTabs.ToLower();
                }

                return _hideAllTabs;
            }

            set
            {
                _hideAllTabs = value;
            }
        }

        private string _hideAllTabs = "false";

        /// <summary>
        /// Code gets a fragment created on demand; the serialized form is built separately by
        /// _SerializeOnlyToggleMenu.
        /// </summary>
        [XmlIgnore]
        public ToggleMenuFragment ToggleMenu
        {
            get
            {
                if (_toggleMenu == null)
                {
                    _toggleMenu = new ToggleMenuFragment();
                }


                return _toggleMenu;
            }

            set
            {
                _toggleMenu = value;
            }
        }

        [XmlElement("ToggleMenu")]
        public ToggleMenuFragment _SerializeOnlyToggleMenu
        {
            // Null when no fragment exists, so ToggleMenu is omitted. Otherwise it writes a new
            // fragment that copies only Value and recomputes OnStart. Any OnStart stored on the
            // live fragment is not written back.
            get
            {
                if (_toggleMenu == null)
                {
                    return null;
                }

                //should be a fragment or something like that to minimize the cast between the read condition, and 
                //what should be serialized...ideally we'd just bind the fragment and THEN serialize it...
                ToggleMenuFragment tmf = new ToggleMenuFragment();
                tmf.Value = ToggleMenu.Value;

                    //if we are not showing the nav menu, then the default
                    //state should be close it!
                if (Convert.ToBoolean(HideLeftNav))
                {
                    if (ToggleMenu.Value)
                    {
                        tmf.OnStart = "off";
                    }
                    else
                    {
                        tmf.OnStart = "on";
                    }
                }
                else
                {
                    if (ToggleMenu.Value)
                    {
                        tmf.OnStart = "on";
                    }
                    else
                    {
                        tmf.OnStart = "off";
                    }
                }

                return tmf;
            }

            set
            {

                // Keeps the deserialized fragment as it is, including its OnStart, which the
                // getter ignores on the next save.
                _toggleMenu = value;
            }
        }

        private ToggleMenuFragment _toggleMenu;

        /// <summary>
        /// No name is given, so the element takes the property name, DropDownMenu.
        /// </summary>
        [XmlElement(IsNullable = false)]
        public string DropDownMenu
        {
            get
            {
                return _dropDownMenu;
            }

            set
            {
                _dropDownMenu = value;
            }
        }

        private string _dropDownMenu;

        /// <summary>
        /// Same on-demand pair as BannerIncludeFile: this getter creates a Toolbar, and
        /// _SerializeOnlyToolbar writes ToolBar only when one exists.
        /// </summary>
        [XmlIgnore]
        public Toolbar Toolbar
        {
            get
            {
                if (_toolbar == null)
                {
                    _toolbar = new Toolbar();
                }

                return _toolbar;
            }

            set
            {
                _toolbar = value;
            }
        }

        [XmlElement("ToolBar", IsNullable = false)]
        public Toolbar _SerializeOnlyToolbar
        {
            get { return _toolbar; }
            set { _toolbar = value; }
        }

        private Toolbar _toolbar;

        [XmlElement("StyleSheet", IsNullable = false)]
        public string Stylesheet
        {
            get
            {
                // Only the exact upper-case "ORIG" is mapped to "Orig"; other casings pass through
                // unchanged.
                return _styleSheet == "ORIG" ? "Orig" : _styleSheet; 
            }

            set
            {
                _styleSheet = value;
            }
        }

        private string _styleSheet = "Orig";

        [XmlElement("SmartClose", IsNullable = false)]
        public string SmartClose
        {
            get
            {
                // Lower-cases the stored field on read, as HideAllTabs does; null stays null.
                if (_smartClose != null)
                {
                    _smartClose = _smartClose.ToLower();
                }
                return _smartClose;
            }

            set
            {
                _smartClose = value;
            }
        }

        private string _smartClose;

        [XmlElement("SmartCloseCaption", IsNullable = false)]
        public string SmartCloseCaption
        {
            get
            {
                return _smartCloseCaption;
            }

            set
            {
                _smartCloseCaption = value;
            }
        }

        private string _smartCloseCaption;

        [XmlElement("BannerLogoURL", IsNullable = false)]
        public string BannerLogoUrl
        {
            get
            {
                return _bannerLogoUrl;
            }

            set
            {
                _bannerLogoUrl = value;
            }
        }

        private string _bannerLogoUrl;

        [XmlElement("MenuWidth", IsNullable = false)]
        public string MenuWidth
        {
            get
            {
                return _menuWidth;
            }

            set
            {
                _menuWidth = value;
            }
        }

        private string _menuWidth;

        [XmlElement("MainStartPage", IsNullable = false)]
        public string MainFrameStartPage
        {
            get
            {
                return _mainFramestartPage;
            }

            set
            {
                _mainFramestartPage = value;
            }
        }

        private string _mainFramestartPage;

        [XmlElement("MenuEnableScrolling", IsNullable = false)]
        public string MenuEnableScrolling
        {
            get
            {
                return _menuEnableScrolling;
            }

            set
            {
                _menuEnableScrolling = value;
            }
        }

        private string _menuEnableScrolling;

        [XmlElement("ThemeBarColor")]
        public string ThemeBarColor
        {
            get
            {
                return _themeBarColor;
            }

            set
            {
                _themeBarColor = value;
            }
        }

        private string _themeBarColor;


        [XmlElement("OptionalParameters", IsNullable = false)]
        public string OptionalParameters
        {
            get
            {
                return _optionalParameters;
            }

            set
            {
                _optionalParameters = value;
            }
        }

        private string _optionalParameters;

        /// <summary>
        /// Each tab is written as a repeated Tab element directly under Portal, with no wrapping
        /// list element. The getter never returns null.
        /// </summary>
        [XmlElement("Tab")]
        public List<TabNode> Tabs
        {
            get
            {
                if (_tabs == null)
                {
                    _tabs = new List<TabNode>();
                }

                return _tabs;
            }

            set 
            {
                _tabs = value;
            }
        }
        private List<TabNode> _tabs;

        /// <summary>
        /// Created on demand, so code reading Permissions always gets an object.
        /// </summary>
        [XmlElement("Permissions")]
        public Permissions Permissions
        {
            get
            {
                if (_permissions == null)
                {
                    _permissions = new Permissions();
                }

                return _permissions;
            }

            set
            {
                _permissions = value;
            }
        }

        private Permissions _permissions;

        [XmlIgnore]
        public string IsExportNode
        {
            get
            {
                return _isExportNode;
            }

            set
            {
                _isExportNode = value;
            }
        }

        private string _isExportNode = string.Empty;

        /// <summary>
        /// Trims, then compares without regard to case: " TRUE " gives true. Null, empty,
        /// whitespace or any other text gives false.
        /// </summary>
        public bool StrToBool(string str)
        {
            if (!string.IsNullOrEmpty(str))
            {
                if (str.Trim().ToLower().Equals("true"))
                {
                    return true;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Parallel lists filled by SetPermissionVariables: the entry at index n of
        /// arrRolePermissions is the PermissionGroup XML for the role at index n of arrRoleNames.
        /// </summary>
        [XmlIgnore]
        public List<string> arrRolePermissions = new List<string>();

        [XmlIgnore]
        public List<string> arrRoleNames = new List<string>();

        /// <summary>
        /// Searches the tabs for the one with the given id.
        /// </summary>
        /// <param name="cdId">Id of the tab for which we are searching.</param>
        /// <param name="outTab">An out parameter that will contain the tab if it was found.</param>
        /// <returns>True if found; otherwise, false.</returns>
        public bool TryGetTab(string cdId, out TabNode outTab)
        {
            // Matches on ordinal string equality and stops at the first tab whose CdId equals
            // cdId.
            outTab = null;

            foreach (TabNode tab in this.Tabs)
            {
                if (tab.CdId == cdId)
                {
                    outTab = tab;
                    return true;
                }
            }

            return false;
        }

        public void SetPermissionVariables(string thisRole, List<string> arrCdIds, int position)
        {
            // Builds the PermissionGroup XML by string concatenation. For example, thisRole
            // "Admin" with arrCdIds ["//Tab[1]", "//Tab[2]"] gives
            // <PermissionGroup><Name>Admin</Name><XPath>//Tab[1]</XPath><XPath>//Tab[2]</XPath></PermissionGroup>.
            // An empty list gives only the Name.
            string thisPermission = string.Format("<PermissionGroup><Name>{0}</Name>", thisRole);
            foreach (string role in arrCdIds)
            {
                thisPermission += (string.Format("<XPath>{0}</XPath>", role));
            }
            thisPermission += "</PermissionGroup>";

            // Insert keeps both lists aligned. position must lie between 0 and the current count,
            // or List.Insert throws ArgumentOutOfRangeException. Entries already at or after
            // position shift one place back.
            arrRoleNames.Insert(position, thisRole);
            arrRolePermissions.Insert(position, thisPermission);
        }

        /// <summary>
        /// Imports the files referenced by the tabs into the portal XML, records the permissions of every role
        /// and picks the banner and menu stylesheets that match the current stylesheet setting.
        /// </summary>
        /// <param name="xml">A reference to the portal xml</param>
        /// <returns>The banner and menu stylesheets, keyed "Banner" and "Menu"</returns>
        public Dictionary<string, string> BuildRoleHTML(ref string xml, ref string lblPortalText, string appPath)
        {
            Dictionary<string, string> retVal = new Dictionary<string, string>();

            string thisBannerXsl = string.Empty;
            string thisMenuXsl = string.Empty;

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xml);

            // Selects the Tab elements that are direct children of the Portal root; tab index i is
            // passed on to ImportNodes.
            XmlNodeList tabNodeList = xmlDoc.SelectNodes("Portal/Tab");

            //Handle any missed "FileToAdd" messages by importing the nodes of
            //each referenced file into its Tab node.
            for (int i = 0; i <= (tabNodeList.Count - 1); i++)
            {
                // XPath is case-sensitive, so only children named exactly FiletoAdd are picked up.
                // The count is taken once, before any import runs.
                XmlNodeList orphans = tabNodeList.Item(i).SelectNodes("FiletoAdd");
                int nOrphans = orphans.Count;
                for (int j = 0; j <= (nOrphans - 1); j++)
                {
                    if ((orphans.Item(j) != null))
                    {
                        // The file name is the element's own text; Name, ToolTip and CdId are its
                        // children.
                        string orphanName = orphans.Item(j).CreateNavigator().Evaluate("string(text())").ToString();
                        // string() keeps only the first text node, so
                        // <FiletoAdd>a.xml<Name>x</Name></FiletoAdd> yields "a.xml". An element
                        // with no direct text yields an empty string and is skipped.
                        if (orphanName != string.Empty)
                        {
                            Util.ImportNodes(xmlDoc, orphanName, i, "BuildRoleHTML", appPath);
                        }
                    }
                }
            }

            // Hands the imported XML back through the ref parameter, and the portal name through
            // lblPortalText.
            xml = xmlDoc.OuterXml;
            lblPortalText = this.Name;

            // counter numbers the groups in list order, so on a fresh object each role is
            // appended. Calling BuildRoleHTML again on the same object inserts the new entries at
            // the front, and both lists keep growing.
            var counter = 0;
            if (this.Permissions != null)
                if (this.Permissions.PermissionGroups != null)
                foreach (PermissionGroup item in this.Permissions.PermissionGroups)
                    {
                        List<string> thisXpathList = new List<string>();
                        string thisRole = item.RoleId;
                        // A group with no Permissions still gets an entry, with a Name and no
                        // XPath.
                        if (item.Permissions != null)
                            foreach (Permission item2 in item.Permissions)
                            {
                                thisXpathList.Add(item2.XPath);
                            }

                        SetPermissionVariables(thisRole, thisXpathList, counter);
                        counter++;
                    }

            // The choice follows Globals.gStyleSheet, not this definition's Stylesheet property,
            // and the comparison is exact and case-sensitive. SPT, DNAV and STA each have their
            // own banner but share PortalMenuSPT.xsl. Any other value, null included, falls back
            // to PortalBanner.xsl and PortalMenu.xsl.
            if (Globals.gStyleSheet == "SPT")
            {
                thisBannerXsl = Util.OpenPortalXSL("PortalBannerSPT.xsl");
                thisMenuXsl = Util.OpenPortalXSL("PortalMenuSPT.xsl");
            }
            else if (Globals.gStyleSheet == "DNAV")
            {
                thisBannerXsl = Util.OpenPortalXSL("PortalBannerDNAV.xsl");
                thisMenuXsl = Util.OpenPortalXSL("PortalMenuSPT.xsl");
            } 
            else if (Globals.gStyleSheet == "STA")
            {
                thisBannerXsl = Util.OpenPortalXSL("PortalBannerSTA.xsl");
                thisMenuXsl = Util.OpenPortalXSL("PortalMenuSPT.xsl");
            } 
            else 
            {
                thisBannerXsl = Util.OpenPortalXSL("PortalBanner.xsl");
                thisMenuXsl = Util.OpenPortalXSL("PortalMenu.xsl");
            }

            retVal.Add("Banner", thisBannerXsl);
            retVal.Add("Menu", thisMenuXsl);
            return retVal;
        }

        /// <summary>
        /// Builds a predicate that matches a group by exact RoleId, in the shape that
        /// List&lt;PermissionGroup&gt;.Find and FindAll take.
        /// </summary>
        private Predicate<PermissionGroup> GetPermissionGroup(string roleId) {
            return (permissionGroup => permissionGroup.RoleId == roleId);
        }

        public Dictionary<string, string> BuildRoleHTMLApplyPermissions(string xml, string rolesXML, string strFileName, string bannerXSL, string menuXSL, string roleName)
        {
            Dictionary<string, string> retVal = new Dictionary<string, string>();
            XmlDocument fakeDoc = new XmlDocument();

            XmlDocument xmlPermissions = new XmlDocument();
            // The permission marks are written into this parsed copy of xml.
            xmlPermissions.LoadXml(xml);

            // Finds the XPath texts of the given role's permissions. The second expression starts
            // with //, so it searches the whole document, not only the first Permissions element.
            XmlNodeList permissionNodeList = xmlPermissions.SelectSingleNode("//Permissions").SelectNodes("//PermissionGroup[RoleId = '" + roleName + "']/Permission/XPath");
            foreach (XmlNode item2 in permissionNodeList)
            {
                string s = item2.InnerText;
                // Empty expressions and those beginning with //[CdId are skipped.
                if (s != "" && !(s.StartsWith("//[CdId")))
                {
                    // Removes the character before textNode() together with the 10 characters of
                    // textNode() itself. For example, //Tab[CdId='t1']/textNode() becomes
                    // //Tab[CdId='t1']. textNode() at the very start leaves no character before
                    // it, and Remove throws ArgumentOutOfRangeException.
                    int endTag = s.IndexOf("textNode()");
                    if (endTag >= 0)
                    {
                        s = s.Remove(endTag - 1, 11);
                    }
                    XmlNodeList permissionGroupNodeList = xmlPermissions.SelectNodes(s);
                    foreach (XmlNode item in permissionGroupNodeList)
                    {
                        // Every node the expression selects is marked. Setting InnerText on an
                        // element replaces all of its children with the single text true.
                        item.InnerText = "true";
                    }
                }
            }

            // The permission marks show up only in the transformed markup; the portal's tabs stay
            // as they were.
            string thisXmlDoc = xmlPermissions.OuterXml;

            fakeDoc.LoadXml(menuXSL);
            // Both stylesheets are applied to the same marked XML string; the results come back
            // keyed Menu and Banner.
            retVal.Add("Menu", MSXMLWrapper.TransformNode(thisXmlDoc, menuXSL));
            retVal.Add("Banner", MSXMLWrapper.TransformNode(thisXmlDoc, bannerXSL));
            return retVal;
        }
    }
}
