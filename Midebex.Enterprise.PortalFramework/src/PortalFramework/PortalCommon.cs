/*
 * Builds the portal chrome for one ASP.NET request. It loads the cached XML portal definition,
 * merges group-based and application-supplied menu fragments into one MenuController, and produces
 * HTML snippets for menus, breadcrumbs, logo, page width and navigation. The expected order is the
 * constructor, which sets up script consolidation, then PrepareForRenderPortal, which loads roles
 * and anonymous access, then RenderPortal. RenderPortal builds the navigation context and installs
 * a response filter that injects styles and scripts into the page head. The MenuController is
 * built on first use and reused, queued CSS and head JS references can be drained only once, and
 * page-bottom scripts are emitted by GetAddJavascriptControl.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;
using System.Web;
using System.Web.Caching;
using System.Collections.Specialized;
using System.Web.UI.HtmlControls;
using Midebex.Enterprise.Portal.Utilities;
using Midebex.Enterprise.ExceptionManagement;
using System.Collections.Generic;

namespace Midebex.Enterprise.PortalFramework
{
    public class PortalCommon
    {
        #region delegates
        /// <summary>
        /// Host callbacks: PrepareForRenderPortal invokes the pre-init one, and RenderPortal
        /// invokes the two control callbacks, getting the controls first and then filling them with
        /// data.
        /// </summary>
        public delegate void OnPreInitDelegate(EventArgs e);
        public delegate void SetControlDataDelegate(Hashtable controls);
        public delegate Hashtable GetRenderablePortalControlsDelegate();
        public delegate XmlDocument GetPortalDefinitionToBeMergedFromPortalApplicationDelegate();
        public delegate string GetUsersRolesDelegate();
        /// <summary>
        /// Invoked without a null check by GetMenuController, so it must be assigned before the
        /// first menu request; a null return from it means nothing extra is merged.
        /// </summary>
        public GetPortalDefinitionToBeMergedFromPortalApplicationDelegate _getPortalDefinitionToBeMergedFromPortalApplication;
        /// <summary>
        /// Optional; when set, PrepareForRenderPortal stores its result in _usersRoles, which
        /// filters every menu list in this class.
        /// </summary>
        public GetUsersRolesDelegate _getUsersRolesDelegate;
        #endregion
        #region attributes
        private HttpContext _context;
        private LDAPUtilities _ldapUtil;
        private MenuController _mc;
        /// <summary>
        /// Assigned by RenderPortal; GetCurrentMenuItem and GetLeftNavHeaderText read it, so they
        /// need RenderPortal to have run first.
        /// </summary>
        private NavigationContext _nc;
        /// <summary>
        /// Only created when script consolidation is on; otherwise it stays null and is still
        /// passed to the head filter and sitemap builders.
        /// </summary>
        private ConsolidatedClientScriptManager _csrm;
        private bool _anonymousAccess;
        /// <summary>
        /// Loaded from session through BreadCrumbUtility and written back after each change.
        /// </summary>
        private ArrayList breadCrumbs;
        /// <summary>
        /// Empty unless the roles delegate supplies a value; every GetAllowedMenuItems call filters
        /// against this string.
        /// </summary>
        private string _usersRoles = string.Empty;
        private string _pfsNavTarget = string.Empty;
        private string _url = string.Empty;
        /// <summary>
        /// Page-bottom script URLs; set to null once GetAddJavascriptControl runs, which makes
        /// later AddJavascript calls throw.
        /// </summary>
        private Queue additionalJsRef = new Queue();
        /// <summary>
        /// Inline script text, appended without separators and emitted as one script block at page
        /// bottom.
        /// </summary>
        private string additionalJs = string.Empty;
        /// <summary>
        /// Script URLs for the end of the head; RenderPortal drains them after the tab script and
        /// then nulls the queue.
        /// </summary>
        private Queue additionalJsTopRef = new Queue();
        /// <summary>
        /// Stylesheet URLs drained into the head filter by RenderPortal, which then nulls the
        /// queue.
        /// </summary>
        private Queue additionalCssRef = new Queue();
        #endregion
        #region properties
        internal bool AnonymousAccess
        {
            get { return _anonymousAccess; }
            set { _anonymousAccess = value; }
        }
        /// <summary>
        /// Read from ConsolidationSettings on each access; overriding it changes both the setup in
        /// the constructor and the page-bottom script path.
        /// </summary>
        public virtual bool IsOkToConsolidateScripts
        {
            get
            {
                return ConsolidationSettings.ParticipateInScriptConsolidation;
            }
        }
        #endregion
        #region constructors
        /// <summary>
        /// Calls the virtual ConfigureConsolidationProcesses while constructing, so an override
        /// runs before any subclass constructor body.
        /// </summary>
        public PortalCommon(HttpContext context)
        {
            _context = context;
            ConfigureConsolidationProcesses();
        }
        #endregion
        #region public methods
        public virtual void ConfigureConsolidationProcesses()
        {
            // With consolidation off nothing is configured and _csrm stays null.
            if (!IsOkToConsolidateScripts)
                return;

            // settings
            ConsolidationSettings.ConsolidatedWebResourceBaseUrl = string.Format("{0}.axd", typeof(PortalWebResource).Name);

            // exclusions
            var themeName = PortalWebResource.GetTheme();
            // These four themes never receive the large and medium stylesheets in RenderPortal, so
            // their exclusion entries become empty strings instead of URLs.
            bool excludeLargeStyles = themeName.Equals("TRAN") || themeName.Equals("FTM") || themeName.Equals("PADDLE") || themeName.Equals("DCE");
            var alwaysExclude = new string[]{
                excludeLargeStyles ? string.Empty : PortalWebResource.GetResourceUrl(PortalWebResource.GetThemeBaseUrl() + "stylesheets/PFS-Style-Large.css"),
                excludeLargeStyles ? string.Empty : PortalWebResource.GetResourceUrl(PortalWebResource.GetThemeBaseUrl() + "stylesheets/PFS-Style-Medium.css"),
                PortalWebResource.GetResourceUrl(PortalWebResource.GetThemeBaseUrl() + "scripts/STA4JS.js"),
                PortalWebResource.GetResourceUrl(PortalWebResource.GetThemeBaseUrl() + "scripts/PortalFrameworkSystem.js"),
            };
            // The listed styles and scripts are served individually, outside the consolidated
            // bundle.
            ConsolidatedClientScriptManager.AddScriptsExcludedFromConsolidation(alwaysExclude);

            // Created only after the exclusions are registered.
            _csrm = new PortalClientScriptManager(_context);
        }
        public void PrepareForRenderPortal(OnPreInitDelegate onPreInit, EventArgs e)
        {
            // _ldapUtil must exist before GetMenuController or GetUsersRoles run, since both use
            // it for non-anonymous pages.
            _ldapUtil = new LDAPUtilities();
            // Loads the definition through the application-level cache; only its anonymous-access
            // flag is used here.
            XmlDocument xdoc = GetPortalDefinitionDocument();

            // Set before any MenuController is built, because GetMenuController skips the group
            // merge for anonymous pages.
            _anonymousAccess = MenuController.IsAnonymousAccess(xdoc);

            if (_getUsersRolesDelegate != null)
            {
                _usersRoles = _getUsersRolesDelegate();
            }

            // The host's pre-init callback runs last, after roles and anonymous access are known.
            onPreInit(e);
        }
        public void RenderPortal(SetControlDataDelegate setControlData, GetRenderablePortalControlsDelegate getRenderablePortalControls, 
            string documentDomain,
            bool enablePortalRender,
            bool enableThemeBasedStyles,
            bool enablePrimaryMenuControl,
            bool enableSecondaryMenuControl,
            bool enableSEOHeadReordering)
        {
            // Each menu list is filtered by the user's roles before it goes into the navigation
            // context.
            MenuController mc = GetMenuController();
            ArrayList primaryList = NavigationServices.GetAllowedMenuItems((ArrayList)mc.GetDisplayPrimaryMenuList(), _usersRoles);
            ArrayList secondaryList = NavigationServices.GetAllowedMenuItems((ArrayList)mc.GetSecondaryMenuList(), _usersRoles);
            // With no visible secondary items the secondary menu counts as disabled, which affects
            // the menu script includes added by AddThemeSpecificIncludes below.
            if (secondaryList.Count == 0)
            {
                enableSecondaryMenuControl = false;
            }
            ArrayList leftNavList = NavigationServices.GetAllowedMenuItems((ArrayList)mc.GetLeftNavList(), _usersRoles);
            PFSHttpRequestWrapper request = PFSHttpRequestWrapper.Init(_context.Request);
            // The context is published through SetNavigationContext and also kept in _nc for the
            // left-nav helpers.
            _nc = NavigationContextServices.GetNavigationContext(primaryList, secondaryList, leftNavList, mc.GetContextInfo(), request, DisableTabContext());
            NavigationContextServices.SetNavigationContext(_nc);

            // Only the first pfsNavTarget query value is kept; with none, the field stays empty.
            string[] pfsNavTargetValues = _context.Request.QueryString.GetValues("pfsNavTarget");
            if (pfsNavTargetValues != null && pfsNavTargetValues.Length > 0)
                _pfsNavTarget = pfsNavTargetValues[0];
            // _url feeds the printer-friendly link, the primary menu and the noscript menus.
            _url = request.rawUrl;
            // The host first supplies its controls and then fills them, so control getters called
            // from setControlData can already rely on _nc and _url.
            Hashtable controls = getRenderablePortalControls();
            setControlData(controls);
            // If a head filter is already installed on this response, the whole head injection is
            // skipped, so a repeated call does not wrap the output twice.
            if (!(_context.Response.Filter is PortalFrameworkHeadFilter))
            {
                PortalFrameworkHeadFilter filter = InstantiatePortalFrameworkHeadFilter(enableSEOHeadReordering);
                filter.DocumentDomain = documentDomain;
                // Start and end wrapper text frame the injected block with markers.
                filter.AddStartWrapperText("<!-- Start Portal build #" + BuildNumber.GetBuildNumber() + " -->");
                if (enableThemeBasedStyles)
                {
                    var themeName = PortalWebResource.GetTheme();
                    // Matches the exclusions in ConfigureConsolidationProcesses: these four themes
                    // get only the base stylesheet.
                    if (!themeName.Equals("TRAN") && !themeName.Equals("FTM") && !themeName.Equals("PADDLE") && !themeName.Equals("DCE"))
                    {

                        filter.AddStyleSheetReference(PortalWebResource.GetResourceUrl(PortalWebResource.GetThemeBaseUrl() + "stylesheets/PFS-Style-Large.css"), "pfs_large");
                        filter.AddStyleSheetReference(PortalWebResource.GetResourceUrl(PortalWebResource.GetThemeBaseUrl() + "stylesheets/PFS-Style-Medium.css"), "pfs_medium");
                    }

                    filter.AddStyleSheetReference(PortalWebResource.GetResourceUrl(PortalWebResource.GetThemeBaseUrl() + "stylesheets/PFS-Style.css"), "pfs_base");
                }
                // For TCOM this adds the IE stylesheet import; for themes other than TCOM and
                // PADDLE it adds the menu scripts when rendering is on and either menu is enabled.
                AddThemeSpecificIncludes(PortalWebResource.GetTheme(), ref filter, enablePortalRender, enablePrimaryMenuControl, enableSecondaryMenuControl);
                int i = 0;
                // Queued sheets keep their order: the first gets id added_stlsht_0, the second
                // added_stlsht_1, and so on.
                while (additionalCssRef.Count > 0)
                {
                    filter.AddStyleSheetReference(additionalCssRef.Dequeue().ToString(), "added_stlsht_" + i);
                    i++;
                }
                // From here on AddStyleSheetReference throws, because the queue is gone.
                additionalCssRef = null;
                //write fixed header control js
                filter.AddJavascript(null, string.Format("var enableFixedHeaderScrolling={0};", mc.enableFixedHeaderScrolling.ToString().ToLower()));
                //write top additional js
                AddThemeSpecificIncludes(PortalWebResource.GetTheme(), ref filter, enablePortalRender, enablePrimaryMenuControl, enableSecondaryMenuControl);
                // jQuery, jQuery UI, waitFor and STA4JS are added for every theme except DCE; TRAN
                // also gets the layout and tabs scripts.
                if (enablePortalRender)
                {
					var themeName = PortalWebResource.GetTheme();
                    if (!themeName.Equals("DCE"))
                    {
                        filter.AddJavascript(PortalWebResource.GetResourceUrl(PortalWebResource.GetThemeBaseUrl() + "scripts/jQuery/jquery-3-1-1.js"));
                        filter.AddJavascript(PortalWebResource.GetResourceUrl(PortalWebResource.GetThemeBaseUrl() + "scripts/jQuery/jquery-ui-1-12-1.js"));
                        filter.AddJavascript(PortalWebResource.GetResourceUrl(PortalWebResource.GetThemeBaseUrl() + "scripts/jQuery/jquery-waitFor.js"));
                        filter.AddJavascript(PortalWebResource.GetResourceUrl(PortalWebResource.GetThemeBaseUrl() + "scripts/STA4JS.js"));
                    }
                    if (PortalWebResource.GetTheme().Equals("TRAN"))
                    {
                        filter.AddJavascript(PortalWebResource.GetResourceUrl(PortalWebResource.GetThemeBaseUrl() + "scripts/jQuery/jquery-layout.js"));
                        filter.AddJavascript(PortalWebResource.GetResourceUrl(PortalWebResource.GetThemeBaseUrl() + "scripts/jQuery/tdi-tabs.js"));
                    }
                }
                // When configured, force IE to do a zoom reset for reliable cross-browser keyboard navigation experience.
                bool isPFSIEFix = false;
                // A missing or non-boolean setting is swallowed and leaves the zoom-reset script
                // out.
                try
                {
                    isPFSIEFix = bool.Parse(ConfigFileReader.ReadRequiredConfigItem("PortalFramework.EnableIEAdaptZoomReset"));
                }
                catch { }
                if (isPFSIEFix)
                {
                    filter.AddJavascript(PortalWebResource.GetResourceUrl(PortalWebResource.GetThemeBaseUrl() + "scripts/PortalFrameworkSystem.js"));
                }
                // The tab script is added after the library scripts above.
                filter.AddJavascript("", mc.tabs.Render()); //js for the tabs
                while (additionalJsTopRef.Count > 0) //final spot to add some JS before end of HTML head.
                {
                    filter.AddJavascript(additionalJsTopRef.Dequeue().ToString());
                }
                // After this, AddJavascriptTop throws.
                additionalJsTopRef = null;
                // GetGeneratedStylesControl resolves the banner color at this point, from the
                // selected primary item.
                filter.AddEndWrapperText(GetGeneratedStylesControl());
                filter.AddEndWrapperText("<style type=\"text/css\"> .ui-helper-hidden { display: none } </style>");
                filter.AddEndWrapperText("<!-- End Portal -->");
                // The new filter wraps the previous response filter, which
                // InstantiatePortalFrameworkHeadFilter passed in.
                _context.Response.Filter = filter;
            }
        }
        /// <summary>
        /// Virtual so a subclass can supply its own filter; it chains onto the current
        /// Response.Filter and shares the consolidation manager, which may be null.
        /// </summary>
        protected virtual PortalFrameworkHeadFilter InstantiatePortalFrameworkHeadFilter(bool enableSEOHeadReordering)
        {
            return new PortalFrameworkHeadFilter(_context.Response.Filter, _context.Response, enableSEOHeadReordering, _csrm);
        }
        /// <summary>
        /// The filter is only modified here, never replaced, even though it is passed by ref.
        /// </summary>
        public void AddThemeSpecificIncludes(string theme, ref PortalFrameworkHeadFilter filter, bool enablePortalRender, bool enablePrimaryMenuControl, bool enableSecondaryMenuControl)
        {
            // Theme names are compared case-sensitively.
            if ("TCOM".Equals(theme))
            {
                filter.AddEndWrapperText(" <!--[if IE]><style type=\"text/css\" media=\"all\">@import \"" + PortalWebResource.GetResourceUrl(PortalWebResource.GetThemeBaseUrl() + "stylesheets/PFS-Style-IE.css") + "\";</style> <![endif]-->");
            }
            else if ("PADDLE".Equals(theme))
            {
            }
            else
            {
                // Menu scripts are added only when portal rendering is on and at least one menu
                // control is enabled.
                if (enablePortalRender)
                {
                    if (enablePrimaryMenuControl || enableSecondaryMenuControl)
                    {
                        filter.AddJavascript(PortalWebResource.GetResourceUrl(PortalWebResource.GetThemeBaseUrl() + "scripts/milonic_src.js"));
                        filter.AddJavascript(PortalWebResource.GetResourceUrl(PortalWebResource.GetThemeBaseUrl() + "scripts/mmenudom.js"));
                    }
                }
            }
        }
        /// <summary>
        /// Must be called after all AddJavascript calls: it drains the reference queue and then
        /// nulls it.
        /// </summary>
        public string GetAddJavascriptControl()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(GetAdditionalJavascriptMarkupAtPageBottom());
            // add dynamic js
            sb.AppendFormat("<script type=\"text/javascript\">{0}</script>\r\n", additionalJs);
            additionalJsRef = null;
            return sb.ToString();
        }
        /// <summary>
        /// Queue order is kept in both branches, so a script can depend on ones queued before it.
        /// </summary>
        protected virtual StringBuilder GetAdditionalJavascriptMarkupAtPageBottom()
        {
            var sb = new StringBuilder();
            //add regular js
            if (IsOkToConsolidateScripts)
            {
                // we want to support syncronous dependencies
                while (additionalJsRef.Count > 0)
                {
                    var jsref = additionalJsRef.Dequeue().ToString();
                    _csrm.RegisterClientScriptInclude(Path.GetFileNameWithoutExtension(jsref), jsref);
                }

                // Markup for all registered js includes is produced only after the whole queue is
                // drained.
                sb.Append(_csrm.GenerateClientScriptIncludesMarkup(new ScriptMarkupLocation(ScriptType.js)));
            }
            else
            {
                // Without consolidation each URL gets its own script tag, in queue order.
                while (additionalJsRef.Count > 0)
                    sb.AppendFormat("<script type=\"text/javascript\" src=\"{0}\"></script>\r\n", additionalJsRef.Dequeue().ToString());
            }
            return sb;
        }
        public string GetLeftNavWidthControl()
        {
            MenuController mc = GetMenuController();
            string leftNavWidth = mc.GetLeftNavWidth();
            // A null or blank width falls back to 160.
            if (leftNavWidth == null || leftNavWidth.Trim().Length == 0)
            {
                return "160";
            }
            else
            {
                return leftNavWidth;
            }
        }
        /// <summary>
        /// Virtual; the default delegates to the navigation services factory instance.
        /// </summary>
        public virtual string GetFontSizeControl()
        {
            return NavigationServicesFactory.GetInstance().GetFontSizeControlAsHtml();
        }
        public string GetAboveLeftNavControl()
        {
            var markup = string.Empty;
            // Reads _nc, so RenderPortal must have run.
            MenuItem curItem = GetCurrentMenuItem();
            string leftNavImage = (curItem == null ? null : curItem.headerImage);
            if (DataScrubbingServices.IsNonNullAndNonEmptyField(leftNavImage))
            {
                markup = string.Format("<img src='{0}'/>", leftNavImage);
            }
            string leftNavHeaderText = GetLeftNavHeaderText();
            if (DataScrubbingServices.IsNonNullAndNonEmptyField(leftNavHeaderText))
            {
                // Header text follows the image if there is one; with neither, an empty string is
                // returned.
                markup = string.Format("{0}<div id='labelDivider' class='labelDivider'>{1}</div>", markup, leftNavHeaderText);
            }
            return markup;
        }

        private MenuItem GetCurrentMenuItem()
        {
            return _nc.GetFirstPrimaryMenuSelectedItem();
        }
        public string GetBelowLeftNavControl()
        {
            return String.Empty;
        }
        public string GetWelcomeControl()
        {
            return String.Empty;
        }
        public string GetWelcomeDateControl()
        {
            var date = DateTime.Now;
            // Full month name, day without a leading zero and four-digit year, taken from the
            // server clock in the current culture.
            var _date = date.ToString("MMMM d, yyyy");
            return string.Format("<span id='lblWelcomeDate'>{0}</span>", _date);
        }
        public string GetSearchControl()
        {
            return String.Empty;
        }
        public string GetPageActionIconsControl()
        {
            // Uses the _url captured in RenderPortal with printerFriendly=true appended, opened in
            // a new window.
            return "<a class='emailControl' href='javascript:emailPage();'>E-Mail</a>" + "<a class='printerFriendlyControl' href='" + NavigationServices.AppendQueryString(_url, "printerFriendly", "true") + "' target='_blank'>Printer Friendly</a>";
        }
        public string GetPageWidthIconControl(bool enablePageWidthControl)
        {
            MenuController mc = GetMenuController();
            string newWidthValue = "fullwidth", newWidthToSetIcon = "centered";
            // Start from the XML width: centered stays centered, and any other value is treated as
            // full width.
            if (mc.displayWidth == "centered")
            {
                newWidthValue = "centered";
                newWidthToSetIcon = "fullwidth";
            }

            //Read the width control cookie if enablePageWidthControl is true else reset the width control cookie
            //to the XML defined value so that if someone switched pages via management portal (Commit) then the
            //cookie will get reset.
            if (enablePageWidthControl && _context.Request.Cookies["pageWidth"] != null)
            {
                // The cookie value is used as given; anything other than centered later yields a
                // centered icon.
                newWidthValue = _context.Request.Cookies["pageWidth"].Value;
            }
            else
            {
                // Writing the cookie resets it to the XML value when the control is off or no
                // cookie came in.
                _context.Response.Cookies["pageWidth"].Value = newWidthValue;
            }

            // The icon offers the width that the page does not have.
            newWidthToSetIcon = newWidthValue == "centered" ? "fullwidth" : "centered";

            // Example: XML centered and no cookie, so the cookie is set to centered and the link
            // offers fullwidth via setPageWidth.
            return "<a id='widthControl' class='widthControl" + newWidthToSetIcon + "' href='javascript:setPageWidth(&quot;" + newWidthToSetIcon + "&quot;);'>Width</a>";
        }
        public string GetLogoTextControl()
        {
            return String.Empty;
        }
        public string GetFooterControl()
        {
            return String.Empty;
        }
        public string GetApplicationAlertingControl()
        {
            return String.Empty;
        }
        public string GetBannerClassControl()
        {
            return GetBannerClassText();
        }
        private string GetBannerClassText()
        {
            MenuController mc = GetMenuController();
            ArrayList depth1List = NavigationServices.GetAllowedMenuItems((ArrayList)mc.GetDisplayPrimaryMenuList(), _usersRoles);
            string bannerClassText = "class='default'";
            foreach (MenuItem mi in depth1List)
            {
                // When several selected items carry a banner class, the last one in list order
                // wins; with none, class='default' is returned.
                if (mi.IsSelected && mi.getBannerClassAsString().Length > 0)
                {
                    bannerClassText = "class='" + mi.getBannerClassAsString() + "'";
                }
            }
            return bannerClassText;
        }

        /// <summary>
        /// Generates a stylesheet that is dependent on the page's context derived from the definition xml.
        /// </summary>
        /// <returns>stylesheet</returns>
        public string GetGeneratedStylesControl()
        {
            // The border below the header label takes the color of the selected banner.
            return String.Format("<style type=\"text/css\"> .pfsHeaderContainer .labelDivider {{ border-bottom: 3px solid {0}; }} </style>", GetBannerColorText());
        }
        public string GetPageWidthStyleControl(bool enablePageWidthControl)
        {
            MenuController mc = GetMenuController();
            string pageWidth;
            // Same XML default as the icon control: centered, otherwise full width.
            if (mc.displayWidth == "centered")
            {
                pageWidth = "centered";
            }
            else
            {
                pageWidth = "fullWidth";
            }
            //Check if pageWidth cookie is set and enablePageWidthControl = true 
            //If so then set the pagewidth to the cookie value else
            //set it to the pageWidth property in the xml
            if (enablePageWidthControl && _context.Request.Cookies["pageWidth"] != null)
            {
                pageWidth = _context.Request.Cookies["pageWidth"].Value;
            }
            else
            {
                // Both this method and GetPageWidthIconControl write the pageWidth response
                // cookie; the later call in the request sets the value sent back.
                _context.Response.Cookies["pageWidth"].Value = pageWidth;
            }
            return pageWidth;
        }
        public string GetEnableNavigationResizeControl()
        {
            MenuController mc = GetMenuController();
            // The range is the configured width plus or minus 50, e.g. 160 gives minWidth 110 and
            // maxWidth 210; there is no 160 fallback here, so a null width converts to 0 and gives
            // -50 to 50.
            int min = Convert.ToInt32(mc.GetLeftNavWidth()) - 50;
            int max = Convert.ToInt32(mc.GetLeftNavWidth()) + 50;
            // Doubled braces are literal braces in String.Format; the resize handler resets the
            // height and calls setLeftNavHeight.
            var markup = String.Format("<script type='text/javascript'>$(function() {{" +
                "$( \"#leftNavigationContainer\").resizable({{minWidth: {0}, maxWidth:{1}, handles: 'e', resize: function(event, ui) {{ "
                + "$(this).css('height', 'auto'); " +
                "setLeftNavHeight(); " +
                "return false; }}}});" +
                "}});</script>",
                min,
                max
                );
            return markup;
        }

        /// <summary>
        /// Returns the banner color as a hexadecimal value.
        /// </summary>
        /// <returns>a valid css color hex prepended with '#'.</returns>
        private string GetBannerColorText()
        {
            MenuController mc = GetMenuController();
            // Same selection rule as GetBannerClassText, but keeps the bare class name for the
            // switch.
            ArrayList depth1List = NavigationServices.GetAllowedMenuItems(mc.GetDisplayPrimaryMenuList(), _usersRoles);
            string bannerClassText = "default";
            foreach (MenuItem mi in depth1List)
            {
                if (mi.IsSelected && mi.getBannerClassAsString().Length > 0)
                {
                    bannerClassText = mi.getBannerClassAsString();
                }
            }
            // Unknown class names fall to the default branch, which shares its color with default
            // and blue; home and red also share one color.
            switch (bannerClassText)
            {
                case "home":
                    // _g.banner-home  (red)
                    return "#f50002";
                case "green":
                    // _g.banner-green  (green)
                    return "#7faf19";
                case "purple":
                    // _g.banner-purple  (purple)
                    return "#996eb3";
                case "gold":
                    // _g.banner-gold  (yellow)
                    return "#ff9900";
                case "teal":
                    // _g.banner-teal  (lightblue)
                    return "#79c1d2";
                case "darkgreen":
                    // _g.banner-darkgreen (grey/green)
                    return "#87a187";
                case "lavender":
                    // _g.banner-lavender  (purple)
                    return "#6a3d9a";
                case "blue":
                    // _g.banner-blue      (blue)
                    return "#527591";
                case "red":
                    // _g.banner-red (red)
                    return "#f50002";
                case "white":
                    // _g.banner-white (white)
                    return "#ffffff";
                case "default":
                    // _g.banner-default
                    return "#527591";
                default:
                    // _g.banner-blue      (blue)
                    return "#527591";
            }
        }
        public void AddBreadCrumb(string displayText, string navigationUrl)
        {
            // mc is used only for the maximum crumb count.
            MenuController mc = GetMenuController();
            BreadCrumbItem newBreadCrumb = new BreadCrumbItem();
            newBreadCrumb.displayText = displayText;
            newBreadCrumb.navigationUrl = navigationUrl;
            breadCrumbs = GetBreadCrumbsList();
            // A crumb equal to the last one in the list is not added again, so reloading a page
            // does not stack duplicates.
            if (!BreadCrumbUtility.DoesBreadCrumbMatchLastInTheList(breadCrumbs, newBreadCrumb, _context.Session))
            {
                breadCrumbs.Add(newBreadCrumb);
            }
            int maxBreadCrumbs = BreadCrumbUtility.GetMaxBreadCrumbs(mc);
            // The oldest crumbs drop from the front, e.g. with a maximum of 5 and 6 crumbs the
            // first is removed.
            while (breadCrumbs.Count > maxBreadCrumbs)
            {
                breadCrumbs.RemoveAt(0);
            }
            // Persists the list to session under the controller's container name.
            SetBreadCrumbsList();
        }
        public TabView GetTabView
        {
            get
            {
                MenuController mc = GetMenuController();
                // Returns the tab view of the memoized controller, the same one RenderPortal
                // renders into the head.
                TabView _tabView = mc.tabs;
                return _tabView;
            }
        }
        public string GetBreadCrumbsControl()
        {
            breadCrumbs = GetBreadCrumbsList();
            string delimiter = "<span class='pfsBreadCrumb'>&gt;</span>";
            StringBuilder sb = new StringBuilder();
            foreach (BreadCrumbItem bi in breadCrumbs)
            {
                // Each link is preceded by the delimiter, and the leading one is trimmed, so
                // crumbs A and B give A > B; an empty list gives an empty string.
                sb.AppendFormat("{2}<a class='pfsBreadCrumb' href='{0}'>{1}</a>", bi.navigationUrl, bi.displayText, delimiter);
            }
            return StringUtility.TrimLeading(sb.ToString(), delimiter);
        }
        public ArrayList GetBreadCrumbsList()
        {
            MenuController mc = GetMenuController();
            // breadCrumbs is passed by ref, so the utility may replace the field as well as return
            // the list.
            return BreadCrumbUtility.GetBreadCrumbsList(mc, ref breadCrumbs, _context.Session, mc.wsContainerName);
        }
        public void SetBreadCrumbsList()
        {
            MenuController mc = GetMenuController();
            BreadCrumbUtility.SetBreadCrumbsList(mc, ref breadCrumbs, _context.Session, mc.wsContainerName);
        }
        public string GetPageButtonBar()
        {
            return string.Empty;
        }
        public void ClearBreadCrumbs()
        {
            // Only a list already loaded on this instance is cleared; if none was loaded, the
            // session copy is left untouched.
            if (breadCrumbs == null)
            {
                return;
            }
            breadCrumbs.Clear();
            SetBreadCrumbsList();
        }
        private string GetLeftNavHeaderText()
        {
            MenuItem item = _nc.GetFirstTopMostPrimaryMenuSelectedItem();
            if (item == null)
            {
                return String.Empty;
            }
            return item.headerText;
        }
        public string GetUsersRoles()
        {
            if (_anonymousAccess) return "*"; //since we are anonymous, return a role of anything so that any Menu Item List nodes with some role are preserved
            // _ldapUtil comes from PrepareForRenderPortal.
            return _ldapUtil.GetUsersRoles();
        }
        public string GetPrimaryMenuControl()
        {
            MenuController mc = GetMenuController();
            ArrayList list = NavigationServices.GetAllowedMenuItems((ArrayList)mc.GetDisplayPrimaryMenuList(), _usersRoles);
            // The display depth and the current URL are handed to the menu builder along with the
            // role-filtered list.
            int depth = mc.GetPrimaryDisplayDepth();
            string themeBasePath = PortalWebResource.GetBaseThemePath(_context);
            string cssClass = "primaryMenu";
            string subMenuCssClass = "primarySubMenu";
            string html = NavigationServicesFactory.GetInstance().GetPrimaryMenuHtml(list, themeBasePath, cssClass, subMenuCssClass, _url, depth);
            return html;
        }
        public string GetSecondaryMenuControl()
        {
            MenuController mc = GetMenuController();
            int depth = mc.GetSecondaryDisplayDepth();
            ArrayList list = NavigationServices.GetAllowedMenuItems((ArrayList)mc.GetSecondaryMenuList(), _usersRoles);
            string themeBasePath = PortalWebResource.GetBaseThemePath(_context);
            string cssClass = "secondaryMenu";
            string subMenuCssClass = "secondarySubMenu";
            string html = NavigationServicesFactory.GetInstance().GetSecondaryMenuHtml(list, themeBasePath, cssClass, subMenuCssClass, depth);
            return html;
        }
        public string GetLeftNavigationControl()
        {
            MenuController mc = GetMenuController();
            ArrayList list = NavigationServices.GetAllowedMenuItems((ArrayList)mc.GetLeftNavList(), _usersRoles);
            string themeBasePath = PortalWebResource.GetBaseThemePath(_context);
            string cssClass = "leftNav";
            MenuItem curItem = GetCurrentMenuItem();
            // Without a selected primary item the navigator id is empty.
            string navigatorId = curItem == null ? String.Empty : curItem.GetPfsNavId("LNAV");
            string html = NavigationServices.GetLeftTreeControlHtml(list, navigatorId, themeBasePath, cssClass, DisableTabContext());

            return html;
        }
        private MenuItem FindMenuItemByUrl(ArrayList list, string url)
        {
            // Matching is case-insensitive and by prefix, depth-first: an item is checked before
            // its children and the first hit in list order wins, e.g. /apps/orders/list.aspx
            // matches an item with URL /Apps/Orders.
            url = url.ToLower();
            foreach (MenuItem item in list)
            {
                if (item.navigationUrl != null && url.StartsWith(item.navigationUrl.ToLower()))
                {
                    return item;
                }
                else if (item.HasChildren())
                {
                    MenuItem found = FindMenuItemByUrl(item.children, url);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }
        public string GetSiteMapControl(MenuController controller, ArrayList list)
        {
            string themeBasePath = PortalWebResource.GetBaseThemePath(_context);
            string cssClass = "siteMap";
            // A fresh, empty list is passed on each call.
            ArrayList expectedUrls = new ArrayList();
            var html = NavigationServices.GetSitemapControlHtml(controller, list, themeBasePath, cssClass, _pfsNavTarget, expectedUrls, _usersRoles, _csrm);
            return html;
        }
        public string GetSiteMapControl()
        {
            MenuController mc = GetMenuController();
            ArrayList list = NavigationServices.GetAllowedMenuItems((ArrayList)mc.GetSiteMapMenuList(), _usersRoles);
            return GetSiteMapControl(mc, list);
        }
        public string GetSiteMapControlDivLayout(MenuController controller, ArrayList list)
        {
            string themeBasePath = PortalWebResource.GetBaseThemePath(_context);
            string cssClass = "siteMap";
            ArrayList expectedUrls = new ArrayList();
            var markup = NavigationServices.GetSitemapControlDivLayoutHtml(controller, list, themeBasePath, cssClass, _pfsNavTarget, expectedUrls, _usersRoles, _csrm);
            return markup;
        }
        public string GetSiteMapControlDivLayout()
        {
            MenuController mc = GetMenuController();
            ArrayList list = NavigationServices.GetAllowedMenuItems((ArrayList)mc.GetSiteMapMenuList(), _usersRoles);
            return GetSiteMapControlDivLayout(mc, list);
        }
        public string GetSiteMapControl(XmlDocument xdoc)
        {
            // Builds a separate controller from the given document, without the group or
            // application merges, and does not store it in _mc.
            MenuController mc = new MenuController(xdoc);
            mc.LoadDefinitionXml();
            mc.SortMenuLists();
            ArrayList list = NavigationServices.GetAllowedMenuItems((ArrayList)mc.GetSiteMapMenuList(), _usersRoles);
            return GetSiteMapControl(mc, list);
        }
        public string GetLogoControl()
        {
            // The logo image comes from the theme base URL.
            string img = "<img src = '" + PortalWebResource.GetResourceUrl(PortalWebResource.GetThemeBaseUrl()) + "images/logo_midebex_inside.gif' border='0' alt='logo' />";
            string href = GetMenuController().defaultLogoHyperlink;
            if (href != null && href.Trim().Length > 0)
            {
                // The link target is HTML-encoded; a blank hyperlink leaves the image unlinked.
                img = string.Format("<a href='{0}'>{1}</a>", StringUtility.HtmlEncodeLikeDotnet4(href), img);
            }

            return img;
        }
        public string GetNoScriptControl()
        {
            MenuController mc = GetMenuController();
            ArrayList primaryList = NavigationServices.GetAllowedMenuItems((ArrayList)mc.GetDisplayPrimaryMenuList(), _usersRoles);
            ArrayList secondaryList = NavigationServices.GetAllowedMenuItems((ArrayList)mc.GetSecondaryMenuList(), _usersRoles);
            // Primary and then secondary menus, both filtered by role, go inside one noscript
            // element.
            string html = NavigationServices.GetPrimaryMenuNoScriptHtml(primaryList, _url);
            html += NavigationServices.GetSecondaryMenuNoScriptHtml(secondaryList, _url);
            string wrapper = "<noscript>{0}</noscript>";
            html = string.Format(wrapper, html);
            return html;
        }
        public bool IsNoScriptEnabled()
        {
            string cfgItem = ConfigFileReader.ReadNonRequiredConfigItem("PortalFramework.NoScript");
            // A missing setting means false.
            return cfgItem != null && BoolUtility.GetBooleanValue(cfgItem);
        }
        public MenuController GetMenuController()
        {
            // Shortcut to return the menu controller object if it has already been created
            if (_mc != null)
            {
                // Memoized for this instance, so later changes to anonymous access or the
                // delegates do not affect an existing controller.
                return _mc;
            }

            // Get the definition document
            XmlDocument xdoc;
            bool cacheHit;
            string key;
            // The base definition comes from the file cache keyed by path.
            CachedCallTo_GetPortalDefinitionDocument(_context, out xdoc, out cacheHit, out key, GetDefinitionFn());

            // Define the MenuController object
            MenuController mcFinal = new MenuController(xdoc);

            // Get the PAMerge definition document
            XmlDocument xdocPAMerge = null;
            // For signed-in users the group-based fragment is fetched from the cache keyed by
            // their groups and then merged.
            if (!_anonymousAccess) // We don't want to throw an invalid directory pids exception for anonymous pages.
            {
                bool cacheHitPA;
                string keyPA;
                CachedCallTo_GetPortalDefinitionToBeMergedFromPACache(out xdocPAMerge, out cacheHitPA, out keyPA);
            }

            // Merge the PAMerge definition into the final menu controller object
            if (!_anonymousAccess) // We don't want to throw an invalid directory pids exception for anonymous pages.
            {
                mcFinal.Merge(xdocPAMerge);
            }
            

            // Get the extern app definition document
            XmlDocument xdocExternPortalAppMerge = _getPortalDefinitionToBeMergedFromPortalApplication();

            // Merge the extern app definition into the final menu controller object
            if (xdocExternPortalAppMerge != null)
            {
                // The application fragment is merged after the group fragment.
                mcFinal.Merge(xdocExternPortalAppMerge);
            }

            // Certain properties can only be set after the final merging
            mcFinal.LoadDefinitionXml();
            // Loading and sorting happen after all merges, so merged items are included.
            mcFinal.SortMenuLists();

            // Save the final menu controller object for future calls
            _mc = mcFinal;

            // And return the final menu controller
            return _mc;
        }
        public XmlDocument GetPortalDefinitionDocument()
        {
            XmlDocument xdoc;
            bool cacheHit;
            string key;
            // Uses the same cache as GetMenuController, so both share one parsed document per
            // definition file.
            CachedCallTo_GetPortalDefinitionDocument(_context, out xdoc, out cacheHit, out key, GetDefinitionFn());
            return xdoc;
        }
        public static void CachedCallTo_GetPortalDefinitionDocument(HttpContext page, out XmlDocument xdoc, out bool cacheHit, out string key, string fn)
        {
            //Menu definition file is cached since it is a directory read and XML processing that is relatively slow.
            cacheHit = true;
            key = "PFS.XmlDocument_" + fn; // The cache key is the filename to help avoid collisions among other cached elements.
            // Without a context nothing is cached: the file is parsed on every call, and cacheHit
            // still reports true.
            if (page == null)
            {
                xdoc = PortalDefinitionServices.ReplaceExternalMenuItemNodes(fn);
                return;
            }
            // The parsed document lives in Application state; the Cache entry only carries the
            // file dependency that evicts it.
            xdoc = (XmlDocument)page.Application[key];
            if (xdoc == null)
            {
                cacheHit = false;
                xdoc = PortalDefinitionServices.ReplaceExternalMenuItemNodes(fn);
                // The entry never expires by time and is not removed under memory pressure, so a
                // change to the file is what triggers RemoveCallback; its value is the Application
                // object that the callback clears.
                page.Cache.Add(key, page.Application, new CacheDependency(fn), DateTime.MaxValue, TimeSpan.Zero, CacheItemPriority.NotRemovable, RemoveCallback);
                page.Application.Add(key, xdoc);
            }
        }
        private static void RemoveCallback(string tag, object obj, CacheItemRemovedReason reason)
        {
            HttpApplicationState app = (HttpApplicationState)obj;
            Boolean callWasFromFileChange = (CacheItemRemovedReason.DependencyChanged == reason);

            // Other removal reasons leave the Application entry in place.
            if (callWasFromFileChange)
            {
                app.Remove(tag);
            }
            return;
        }
        public void CachedCallTo_GetPortalDefinitionToBeMergedFromPACache(out XmlDocument xdoc, out bool cacheHit, out string key)
        {
            //Menu definition file is cached since it is a directory read and XML processing that is relatively slow.
            cacheHit = true;
            // Users with the same group string share one cached fragment.
            string groups = _ldapUtil.BuildGroupString();
            key = "PFS.GetPortalDefinitionToBeMergedFromPACache_" + groups; // The cache key is the groups string to help avoid collisions among other cached elements.
            xdoc = _context.Cache[key] as XmlDocument;
            if (xdoc == null)
            {
                cacheHit = false;
                xdoc = GetPortalDefinitionToBeMergedFromPACache();
                // Stored through the Cache indexer with no dependency or expiration, even when the
                // fragment is empty.
                _context.Cache[key] = xdoc;
            }
        }
        public XmlDocument GetPortalDefinitionToBeMergedFromPACache()
        {
            var sb = new StringBuilder();
            string s = _ldapUtil.GetDynamicMenuXmlForAllGroups(_context);
            // An empty LDAP result skips wrapping and yields an XmlDocument with no root element.
            if (s.Length > 0)
            {
                // Text that does not start with < and end with > is logged, but it is still
                // wrapped and parsed.
                if (!s.StartsWith("<") || !s.EndsWith(">"))
                {
                    NameValueCollection additionalInfo = new NameValueCollection();
                    additionalInfo.Add("xml", GetEventLogSafeMessage(s));
                    Exception ex = new Exception("Xml from PACache is not valid.");
                    ExceptionManager.Publish(ex, additionalInfo);
                }
                // Fragments are wrapped in a Portal root so that several sibling elements form one
                // document.
                sb.AppendFormat("<?xml version=\"1.0\" encoding=\"utf-8\" ?><Portal>{0}</Portal>", s);
            }
            
            var xdoc = new XmlDocument();
            // With no resolver, external entities and DTDs are not fetched during LoadXml.
            xdoc.XmlResolver = null;
            string sAppSettingsFromPACache = sb.ToString();
            if (sAppSettingsFromPACache != null && 0 < sAppSettingsFromPACache.Length)
            {
                try
                {
                    xdoc.LoadXml(sAppSettingsFromPACache);
                }
                catch (Exception ex)
                {
                    // Parse errors are published with up to 2000 characters of the input, and the
                    // caller then gets the empty document.
                    NameValueCollection additionalInfo = new NameValueCollection();
                    additionalInfo.Add("xmlFromPACache", GetEventLogSafeMessage(sAppSettingsFromPACache));
                    ExceptionManager.Publish(ex, additionalInfo);
                }
                
            }
            return xdoc;
        }
        private string GetEventLogSafeMessage(string msg)
        {
            int limit = 2000;
            // Keeps at most the first 2000 characters, e.g. 5000 in gives 2000 out, while 120 in
            // gives 120.
            int length = msg.Length > limit ? limit : msg.Length;
            return msg.Substring(0, length);
        }
        public bool DisableTabContext()
        {
            MenuController mc = GetMenuController();
            // Tab context is disabled when the left navigation is not derived from the primary
            // menu list.
            return !mc.IsLeftNavBasedOnPrimaryMenuList();
        }

        // All CSS should be added at once per request.
        // The PortalFrameworkHeadFilter writes the css to the response only after all data is gathered from the context.
        public void AddStyleSheetReference(string stylesheet)
        {
            // The queue is nulled by RenderPortal once the head filter has taken its contents.
            if (additionalCssRef == null)
            {
                throw new System.NullReferenceException("Unable to add CSS references at this stage in the life cycle.");
            }
            additionalCssRef.Enqueue(stylesheet);
        }
        // All JS should be added at once per request. Synchronous JS is optimal in any case. 
        public void AddJavascript(string javascript)
        {
            // The queue is nulled by GetAddJavascriptControl once the page-bottom markup is built.
            if (additionalJsRef == null)
            {
                throw new System.NullReferenceException("Unable to add JS references at this stage in the life cycle.");
            }
            additionalJsRef.Enqueue(javascript);
        }
        
        public void AddJavascriptDynamic(string script)
        {
           // Scripts are concatenated without separators, so each should end with its own
           // semicolon or newline; text added after GetAddJavascriptControl has run is not in the
           // markup it returned.
           additionalJs += script;
           
        }
        public void AddJavascriptTop(string javascript)
        {
            // The queue is nulled by RenderPortal after the head scripts are written.
            if (additionalJsTopRef == null)
            {
                throw new System.NullReferenceException("Unable to add JS references at this stage in the life cycle.");
            }
            additionalJsTopRef.Enqueue(javascript);
        }

        public MenuItem GetMenuItemFromUrl(string url)
        {
            MenuController mc = GetMenuController();
            ArrayList list = NavigationServices.GetAllowedMenuItems((ArrayList)mc.GetPrimaryMenuList(), _usersRoles);
            // Looks up in the full primary list, not the display list, after role filtering.
            MenuItem item = mc.GetMenuItemFromUrl(list, url);
            return item;
        }
        public bool AddLeftNavExpand()
        {
            if (GetLeftNavDisplayBehavior() == LeftNavDisplayBehavior.Show)
            {
                return true; // show == always show explicitly by JS
            }
            else if (GetLeftNavDisplayBehavior() == LeftNavDisplayBehavior.Hide)
            {
                return false; // hide == never show explicitly by JS
            }
            else
            {
                // auto == show only if any nav item has children.
                MenuController mc = GetMenuController();
                // Auto defers to whether the left nav list can expand.
                return mc.IsLeftNavListExpandable();
            }
        }
        public enum LeftNavDisplayBehavior
        {
            Show, Hide, Auto
        }
        public LeftNavDisplayBehavior GetLeftNavDisplayBehavior()
        {
            MenuController mc = GetMenuController();
            string configured = mc.GetLeftNavDisplayBehaviorFromXml();
            // Case-insensitive, so SHOW and show both give Show; null or any other value gives
            // Auto.
            if (configured != null && configured.ToLower() == "show")
            {
                return LeftNavDisplayBehavior.Show;
            }
            else if (configured != null && configured.ToLower() == "hide")
            {
                return LeftNavDisplayBehavior.Hide;
            }
            else
            {
                return LeftNavDisplayBehavior.Auto;
            }
        }

        public string GetThemeBaseUrl()
        {
            return PortalWebResource.GetThemeBaseUrl();
        }

        #endregion
        #region private methods
        private string GetDefinitionFn()
        {
            string dfnFn = ConfigFileReader.ReadRequiredConfigItem("PortalFramework.DefinitionFn");
            // A rooted path is used as it is; otherwise it is mapped from the application's
            // virtual path, e.g. ~/App_Data/portal.xml, and the resulting full path also forms the
            // cache key.
            if (Path.IsPathRooted(dfnFn))
            {
                return dfnFn;
            }
            else
            {
                return _context.Server.MapPath(dfnFn);
            }
        }
        #endregion
    }
}
