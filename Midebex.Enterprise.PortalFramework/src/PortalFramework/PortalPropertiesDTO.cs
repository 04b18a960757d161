/*
 * Gathers the settings of a portal definition in one object: names and theme, start pages, role
 * and login options, menu layout, tab and banner layout, sub-portal links, an attached security
 * settings object and a toolbar icon list. Almost all members are stored fields behind get/set
 * properties with no checks, so values read back as written. Two members differ: SecurityDto
 * starts null because the empty constructor creates nothing, while ToolbarIconList creates its own
 * empty list on first read. Sizes and positions are kept as strings, so any number format is left
 * to whoever writes or reads them.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Midebex.Enterprise.PortalFramework
{
    /// <summary>
    /// With ClassInterfaceType.None no class interface is generated for COM, so COM callers use the
    /// implemented interface; the fixed Guid keeps the class identifier stable, and changing it
    /// would break clients registered against the old one.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), Guid("BCEB48CE-49C4-49ee-81EF-0E81F88A32D3")]
    public class PortalPropertiesDTO : IPDPortalPropertiesDTO
    {
       
        private string _stylesheet;
        private string _portalname;
        private string _portaldisplayname;
        /// <summary>
        /// SubPortal is a standalone flag; nothing here requires ParentPortal or SubPortalFileName
        /// to be filled in when it is true, or empty when it is false.
        /// </summary>
        private bool _subportal;
        private string _themetitle;
        private string _themebarcolor;
        private string _defaultpage;
        private string _mainstartpage;
        private bool _ldap;
        /// <summary>
        /// OverrideRoleCode and RoleCode are stored separately, so RoleCode keeps its text even
        /// while the override flag is false; any rule tying them together has to be applied by the
        /// caller.
        /// </summary>
        private bool _overriderolecode;
        private string _rolecode;
        private bool _webstate;
        private bool _multipledomains;
        private bool _locknavigation;
        private bool _userprofiles;
        /// <summary>
        /// DynamicNoneRole is a flag and DNR a separate string; setting one does not touch the
        /// other.
        /// </summary>
        private bool _dynamicnonerole;
        private string _dnr;
        private bool _jsessionid;
        private bool _loadstartpage;
        /// <summary>
        /// MaxSubPortals is held as a string, not a number, so no limit or parse check happens here
        /// and a non-numeric value is stored just the same.
        /// </summary>
        private string _maxsubportals;
        private bool _smartclose;
        /// <summary>
        /// SmartCloseCaption is kept even when SmartClose is false.
        /// </summary>
        private string _smartclosecaption;
        private string _advcookiecontrol;
        private string _jscripturl;

        /// <summary>
        /// DDMenusAll and DDMenusSelected are independent bools, so both may be true at once; the
        /// menu include position and size values below are strings stored without parsing.
        /// </summary>
        private bool _hideleftnav;
        private bool _ddmenusall;
        private bool _togglemenu;
        private bool _ddmenusselected;
        /// <summary>
        /// _includefile backs the MenuIncludeFile property; its name differs from the property, so
        /// search by the property name when tracing where it is used.
        /// </summary>
        private string _includefile;
        private string _menuwidth;
        private string _menuEnableScrolling;
        private string _menuincludetop;
        private string _menuincludeleft;
        private string _menuincludeheight;
        private string _menuincludewidth;
        private bool _floatiframe;

        /// <summary>
        /// Each of the two banner iframes has its own URL, top, left, height and width string, ten
        /// values in all, each stored with no unit or range check.
        /// </summary>
        private string _tabwidth;
        private bool _hidealltabs;
        private string _bannerlogourl;
        private string _logohyperlink;
        /// <summary>
        /// _logoff, _print and _bookmark back LogOffOpt, PrintPageOpt and BookMarkOpt.
        /// </summary>
        private bool _logoff;
        private bool _print;
        private bool _bookmark;
        private string _redirecturl;
        private bool _rolebase;
        /// <summary>
        /// PDNIncludeVirtual and PDNIncludeFile are separate flags; nothing stops both being true.
        /// </summary>
        private bool _pdnincludevirtual;
        private bool _pdnincludefile;
        private string _banfirstiframeurl;
        private string _banfirstiframetop;
        private string _banfirstiframeheight;
        private string _banfirstiframeleft;
        private string _banfirstiframewidth;
        private string _bansecondiframetop;
        private string _bansecondiframeleft;
        private string _bansecondiframeheight;
        private string _bansecondiframewidth;
        private string _bansecondiframeurl;

        private bool _spt;
        private bool _sta;
        /// <summary>
        /// _subportalppenfull backs OpenSubPortalFull.
        /// </summary>
        private bool _subportalppenfull;
        private string _parentportal;
        private string _subPortalFileName;
        private string _containers;
        /// <summary>
        /// _startpageval backs StartPageVal and is separate from both the loadStartPage flag and
        /// the MainStartPage string.
        /// </summary>
        private bool _startpageval;
        /// <summary>
        /// Not created by the constructor, so SecurityDto is null until a caller assigns one, and
        /// code reading it must handle null; a SecurityFormDTO made with new carries its own
        /// default patterns.
        /// </summary>
        private SecurityFormDTO _securityDto;
        private List<ToolbarIcon> _toolbarIconList;

        public PortalPropertiesDTO(){}

        public bool SubPortal
        {
            get {return _subportal;}
            set {_subportal = value;}
        }

        public string StyleSheet
        {
            get {return _stylesheet;}
            set {_stylesheet = value;}
        }

        public string PortalName
        {
            get {return _portalname;}
            set {_portalname = value;}
        }

        public string PortalDisplayName
        {
            get { return _portaldisplayname; }
            set { _portaldisplayname = value; }
        }

        public string ThemeTitle
        {
            get {return _themetitle;}
            set { _themetitle = value;}
        }

        public string DefaultPage
        {
            get { return _defaultpage; }
            set { _defaultpage = value; }
        }

        public string MainStartPage
        {
            get {return _mainstartpage;}
            set {_mainstartpage = value;}
        }

        public bool LDAP
        {
            get {return _ldap;}
            set {_ldap = value;}
        }

        public bool OverrideRoleCode
        {
            get {return _overriderolecode;}
            set {_overriderolecode = value;}
        }

        public string RoleCode
        {
            get {return _rolecode;}
            set {_rolecode = value;}
        }

        public bool WebState
        {
            get {return _webstate;}
            set {_webstate = value;}
        }

        public bool MultipleDomains
        {
            get {return _multipledomains;}
            set {_multipledomains = value;}
        }

        public bool LockNavigation
        {
            get {return _locknavigation;}
            set {_locknavigation = value;}
        }

        public bool  UserProfiles
        {
            get { return _userprofiles; }
            set {_userprofiles = value;}
        }

        public bool DynamicNoneRole
        {
            get {return _dynamicnonerole;}
            set {_dynamicnonerole = value;}
        }

        public string DNR
        {
            get {return _dnr;}
            set {_dnr = value;}
        }

        public bool JSESSIONID
        {
            get {return _jsessionid;}
            set {_jsessionid = value;}
        }

        /// <summary>
        /// The lower-case loadStartPage name is part of the public surface, so renaming it changes
        /// the member that callers bind to.
        /// </summary>
        public bool loadStartPage
        {
            get {return _loadstartpage;}
            set {_loadstartpage = value;}
        }

        public string MaxSubPortals
        {
            get {return _maxsubportals;}
            set {_maxsubportals = value;}
        }

        public bool SmartClose 
        {
            get {return _smartclose;}
            set {_smartclose = value;}
        }

        public string SmartCloseCaption
        {
            get {return _smartclosecaption;}
            set {_smartclosecaption = value;}
        }

        public string AdvCookieControl
        {
            get {return _advcookiecontrol;}
            set {_advcookiecontrol = value;}
        }

        public string JscriptURL
        {
            get {return _jscripturl;}
            set {_jscripturl = value;}
        }

        public string MenuWidth
        {
            get {return _menuwidth;}
            set {_menuwidth = value;}
        }

        public string MenuEnableScrolling
        {
            get { return _menuEnableScrolling; }
            set { _menuEnableScrolling = value; }
        }

        public bool HideLeftNav
        {
            get {return _hideleftnav;}
            set {_hideleftnav = value;}
        }

        public bool DDMenusAll
        {
            get {return _ddmenusall;}
            set {_ddmenusall = value;}
        }

        public bool ToggleMenu
        {
            get {return _togglemenu;}
            set {_togglemenu = value;}
        }

        public bool DDMenusSelected
        {
            get {return _ddmenusselected;}
            set {_ddmenusselected = value;}
        }

        public string MenuIncludeFile
        {
            get {return _includefile;}
            set {_includefile = value;}
        }

        public string MenuIncludeWidth
        {
            get {return _menuincludewidth;}
            set {_menuincludewidth = value;}
        }

        public string MenuIncludeTop
        {
            get { return _menuincludetop; }
            set {_menuincludetop = value;}
        }
        
        public string MenuIncludeLeft
        {
            get {return _menuincludeleft;}
            set {_menuincludeleft = value;}
        }

        public string MenuIncludeHeight
        {
            get {return _menuincludeheight;}
            set {_menuincludeheight = value;}
        }

        public bool FloatIframe
        {
            get {return _floatiframe;}
            set {_floatiframe = value;}
        }

        /// <summary>
        /// TabWidth is a string, and setting the separate HideAllTabs flag does not clear it.
        /// </summary>
        public string TabWidth
        {
            get {return _tabwidth;}
            set {_tabwidth = value;}
        }

        public bool HideAllTabs
        {
            get {return _hidealltabs;}
            set {_hidealltabs = value;}
        }

        public string BannerLogoURL
        {
            get {return _bannerlogourl;}
            set {_bannerlogourl = value;}
        }

        public string LogoHyperlink
        {
            get {return _logohyperlink;}
            set {_logohyperlink = value;}
        }

        public bool LogOffOpt
        {
            get {return _logoff;}
            set {_logoff = value;}
        }

        public bool PrintPageOpt
        {
            get {return _print;}
            set {_print = value;}
        }

        public bool BookMarkOpt
        {
            get {return _bookmark;}
            set {_bookmark = value;}
        }

        public string RedirectUrl
        {
            get {return _redirecturl;}
            set {_redirecturl = value;}
        }

        public bool RoleBase
        {
            get {return _rolebase;}
            set {_rolebase = value;}
        }

        public bool PDNIncludeVirtual
        {
            get {return _pdnincludevirtual;}
            set {_pdnincludevirtual = value;}
        }

        public bool PDNIncludeFile
        {
            get {return _pdnincludefile;}
            set {_pdnincludefile = value;}
        }

        public string BanFirstIFrameURL
        {
            get {return _banfirstiframeurl;}
            set {_banfirstiframeurl = value;}
        }

        public string BanFirstIFrameTop
        {
            get {return _banfirstiframetop;}
            set {_banfirstiframetop = value;}
        }

        public string BanFirstIFrameHeight
        {
            get {return _banfirstiframeheight;}
            set {_banfirstiframeheight = value;}
        }

        public string BanFirstIFrameLeft
        {
            get {return _banfirstiframeleft;}
            set {_banfirstiframeleft = value;}
        }

        public string BanFirstIFrameWidth
        {
            get {return _banfirstiframewidth;}
            set {_banfirstiframewidth = value;}
        }

        public string BanSecondIFrameTop
        {
            get {return _bansecondiframetop;}
            set {_bansecondiframetop = value;}
        }

        public string BanSecondIFrameLeft
        {
            get {return _bansecondiframeleft;}
            set {_bansecondiframeleft = value;}
        }

        public string BanSecondIFrameHeight
        {
            get {return _bansecondiframeheight;}
            set {_bansecondiframeheight = value;}
        }

        public string BanSecondIFrameWidth
        {
            get {return _bansecondiframewidth;}
            set {_bansecondiframewidth = value;}
        }

        public string BanSecondIFrameURL
        {
            get {return _bansecondiframeurl;}
            set {_bansecondiframeurl = value;}
        }

        public bool SPT
        {
            get {return _spt;}
            set {_spt = value;}
        }

        public bool STA
        {
            get {return _sta;}
            set {_sta = value;}
        }

        public bool OpenSubPortalFull
        {
            get {return _subportalppenfull;}
            set {_subportalppenfull = value;}
        }

        public string ParentPortal
        {
            get {return _parentportal;}
            set {_parentportal = value;}
        }

        public string SubPortalFileName
        {
            get { return _subPortalFileName; }
            set { _subPortalFileName = value; }
        }

        public string Containers
        {
            get {return _containers;}
            set {_containers = value;}
        }

        public string ThemeBarColor
        {
            get { return _themebarcolor; }
            set { _themebarcolor = value; }
        }

        public bool StartPageVal
        {
            get { return _startpageval; }
            set { _startpageval = value; }
        }

        /// <summary>
        /// Returns the stored reference with no copy, so changes made through it alter the same
        /// SecurityFormDTO this object holds.
        /// </summary>
        public SecurityFormDTO SecurityDto
        {
            get { return _securityDto; }
            set { _securityDto = value; }
        }

        /// <summary>
        /// Never returns null: on first read, or after null was assigned, the getter creates an
        /// empty list and stores it, so items added through the returned list stay in this object.
        /// For example, on a new object ToolbarIconList.Add(icon) followed by ToolbarIconList.Count
        /// gives 1, because both reads see the same stored list.
        /// </summary>
        public List<ToolbarIcon> ToolbarIconList
        {
            get
            {
                if (_toolbarIconList == null)
                {
                    _toolbarIconList = new List<ToolbarIcon>();
                }
                return _toolbarIconList;
            }
            // Assigning stores the caller's list itself, so later changes to that list are seen
            // here; assigning null just means the next read starts a fresh empty list.
            set { _toolbarIconList = value; }
        }
    }
}
