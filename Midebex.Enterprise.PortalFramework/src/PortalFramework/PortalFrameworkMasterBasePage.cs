using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Xml;
using Midebex.Enterprise.Portal.Utilities;

namespace Midebex.Enterprise.PortalFramework
{
    /// <summary>
    /// Base page that wraps the page's HtmlForm in the portal template. Each enable flag only has
    /// effect if set before OnInit runs, for example in the constructor or the OnPreInit override.
    /// </summary>
    [PortalFrameworkBaseImplementation(EnforceSharedMethodChecks = true)]
    public class PortalFrameworkMasterBasePage : Page
    {
        /// <summary>
        /// These six flags default to false, so page width, footer, nav resize, action icons, font
        /// resizing and head reordering are opt-in.
        /// </summary>
        protected bool enablePageWidthControl;
        protected bool enableFooterControl;
        protected bool enableLeftNavigationResizeControl;
        protected bool enablePageActionIconsControl;
        protected bool enableFontResizing;
        protected bool enableSEOHeadReordering;

        /// <summary>
        /// Captured when the page object is constructed, so it is the context of the request that
        /// creates the page.
        /// </summary>
        private HttpContext context = HttpContext.Current;
        private PortalCommon common = new PortalCommon(HttpContext.Current);

        protected string documentDomain = string.Empty;
        /// <summary>
        /// determine if whitespace on the page should be rendered.
        /// whitespace defined as all markup outside of the HtmlForm element
        /// </summary>
        protected bool enableWhitespaceControl = true;
        protected bool enableLogoControl = true;
        protected bool enableLogoTextControl = true;
        protected bool enableApplicationAlertingControl = true;
        protected bool enableWelcomeTextControl = true;
        protected bool enablePrimaryMenuControl = true;
        protected bool enableSecondaryMenuControl = true;
        protected bool enableLeftNavigationControl = true;
        protected bool enableSearchControl = true;
        protected bool enableBreadCrumbsControl = true;
        protected bool enableAboveLeftNavControl = true;
        protected bool enableBelowLeftNavControl = true;
        protected bool enableThemeBasedStyles = true;
        /// <summary>
        /// Read once per page instance from configuration and defaulted to false. A page may
        /// override it before OnInit runs. A value other than "True" or "False" makes Boolean.Parse
        /// throw during construction.
        /// </summary>
        protected bool injectPortalIntoForm = Boolean.Parse(ConfigFileReader.ReadNonRequiredConfigItem("PortalFramework.InjectPortalIntoForm", false));

        /// <summary>
        /// Read both when building the control table and when choosing the template. Setting it to
        /// false switches to the no-rendering template and leaves only the required controls.
        /// </summary>
        private bool _enablePortalRender = true;

        public PortalFrameworkMasterBasePage()
        {
        }

        /// <summary>
        /// A virtual method that allows derived classes to function on
        /// the 'inside' of PortalFramework's the Page_PreInit event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPreInit(EventArgs e)
        {

        }

        /// <summary>
        /// Override the OnInit virtual method to inject the portal
        /// </summary>
        /// <param name="e"></param>
        /// <remarks>
        /// A point of interest is how PortalFrameworkBase handles the HtmlForm element, 
        /// which by default is required in ASP.Net 2.0.  The approach taken was to tell
        /// the user they need to wrap all web form contents with an HtmlForm element.  We
        /// do this by locating the Form element using the GetIndexOfFormControl() function.  From
        /// there we parse the string template (f.e, pageTemplate.st) that contains the Property_X
        /// command tokens discussed above (e.g., $Logo$), and then we inject these values into the
        /// portal which are adjacent to the HtmlForm element.
        /// </remarks>
        protected override void OnInit(EventArgs e)
        {
            // HACK to avoid propogating updates on the base library
            this.common._getPortalDefinitionToBeMergedFromPortalApplication = new PortalCommon.GetPortalDefinitionToBeMergedFromPortalApplicationDelegate(this.GetPortalDefinitionToBeMergedFromPortalApplication);
            // Both delegates must be wired before PrepareForRenderPortal and RenderPortal run,
            // since those calls may invoke them.
            this.common._getUsersRolesDelegate = new PortalCommon.GetUsersRolesDelegate(this.GetUsersRoles);

            // OnPreInit runs inside this call, so flags set there are already in place when
            // RenderPortal reads them below.
            this.common.PrepareForRenderPortal(new PortalCommon.OnPreInitDelegate(this.OnPreInit), e);
            // The flag values are passed by value here. Changing them after this call has no
            // effect on this render.
            this.common.RenderPortal(
                new PortalCommon.SetControlDataDelegate(this.SetControlData),
                new PortalCommon.GetRenderablePortalControlsDelegate(GetRenderablePortalControls),
                documentDomain, this.EnablePortalRender, enableThemeBasedStyles, enablePrimaryMenuControl, enableSecondaryMenuControl,
                enableSEOHeadReordering);
            // The base OnInit runs only after the portal controls are injected, so the Init
            // handlers that follow see the final control tree.
            base.OnInit(e);
        }

        /// <summary>
        /// Handles all template injection regardless if there is a MasterPage present or not
        /// </summary>
        /// <param name="renderableControls"></param>
        private void SetControlData(Hashtable renderableControls)
        {
            // establish that there is a master page
            bool hasMasterPage = doesPageHaveMasterPage(this);

            // establishes where, provided constructed style, the portal-injected markup begins
            int i = GetIndexOfFormControl(hasMasterPage);

            // verify that there is an HtmlForm object on the page
            if (i <= -1)
            {
                // Thrown when no HtmlForm is a direct child of the page, or of the master page
                // when one exists. A form nested deeper is not found.
                throw new Exception("Please wrap your whitespace contents with an html form!");
            }

            // string representation of the control hierarchy
            pageTemplateType ptt;
            if (EnablePortalRender)
            {
                // When the left navigation is disabled, the template without a left-nav slot is
                // chosen.
                ptt = enableLeftNavigationControl ? pageTemplateType.Default : pageTemplateType.NoLeftNav;
            }
            else
            {
                // With portal rendering off, a reduced template is still used so the required
                // entries (banner class, page width, button bar) can be placed.
                ptt = pageTemplateType.PortalRenderingDisabled;
            }

            // read the template from file system
            string html = StringTemplateGroup.GetTextOf(this.GetTemplateFn(ptt)); ;

            // index of interest within the control hierarchy container
            Control ctlFormElement = hasMasterPage ? this.Controls[0].Controls[i] : this.Controls[i];  // use this page's HtmlForm element as the anchor

            // collection of children controls
            ControlCollection controlCollection = ctlFormElement.Parent.Controls; // the control hierarchy before adding anything

            // By default the template pieces are inserted beside the form in its parent, and the
            // form is skipped as a single control.
            int incrementAs = 1;
            int indexOfFormElement = i;  // use this page's HtmlForm element as the anchor

            // determine if injection of par elements should occur in the
            // HTML Form element vs. on order to support webparts.
            if (injectPortalIntoForm)
            {
                // Injecting into the form instead places the pieces among the form's children. The
                // original children are stepped over as a block: with 3 children, the anchor jumps
                // by 3 when the form marker is reached.
                controlCollection = ctlFormElement.Controls;
                incrementAs = controlCollection.Count;
                indexOfFormElement = 0;
            }

            //
            // preparations prior to ControlInjector commands
            //
            // Add the whitespace control to the hashMap && inner HTML
            if (!renderableControls.ContainsKey("WHITESPACE"))
            {
                // The form is the marker for where the page's own content falls within the
                // template sequence.
                renderableControls.Add("WHITESPACE", ctlFormElement);
            }
            // Added last so the script list includes everything registered while the other
            // controls were being built.
            AddLifecycleDependentControls(renderableControls);

            //
            // call the library command, leveraging the AddAt for correct location awareness
            //
            List<Control> segmentedControlList = ControlInjector.SegmentHtmlIntoControls(html, renderableControls, null);  // the control list could contain any number of new controls

            // AddAt raises an HttpException when the target collection holds code blocks. That
            // case is rethrown below with extra guidance.
            try
            {
                // iterate through the list of new controls, adding each to the control hierarchy
                foreach (Control ctl in segmentedControlList)
                {
                    // get the control count before Add() of current control
                    int beforeCount = controlCollection.Count;

                    // this preserves the original content at the anchor index
                    if (ctl != ctlFormElement)
                    {
                        // A single AddAt can grow the collection by more than one, so the index is
                        // advanced by the measured change to keep template order.
                        controlCollection.AddAt(indexOfFormElement, ctl);

                        // get the control count after Add() of the current control
                        int afterCount = controlCollection.Count;
                        // the addition could add more than just one control to the controlCollection, 
                        // so we make sure we account for that fact to maintain insertion order
                        indexOfFormElement += (afterCount - beforeCount);
                    }

                    
                    // if the current control is the same as the original contents at the anchor index
                    // preserve the non-portal contents of the anchor index as is
                    else
                    {
                        // maintain the original content at the anchor index
                        indexOfFormElement += incrementAs;
                    }
                }
            }
            // if there are code-blocks in the 'pre portal-injected template', this will be thrown.  We will add some
            // instructions as to how they can work around the impacts of ASP.Net 2.0.
            catch (HttpException ex)
            {
                // Matched on the framework's message text, so only the code-block failure gets the
                // added guidance.
                if (ex.Message.IndexOf("contains code blocks (i.e. <% ... %>).") >= 0)
                {
                    ex = new HttpException(ex.Message + " This is an ASP.Net 2.0-4.0 framework constraint.  Your options are: 1) Enclose code blocks (<%... %>, ..., <!-- include file... -->)  within a <asp:placeholder></asp:placeholder> element. If such blocks are on a server-side form, consider wrapping all the form's elements inside a single placeholder. 2) Try adding an <appSettings> key-value element, which affects all Portal pages as follows:  <add key=\"PortalFramework.InjectPortalIntoForm\" value=\"True\" /> in your web.config.  3) Try setting injectPortalIntoForm = true/false in the OnPreInit event or the constructor. This allows you to override the global setting described above for each page. 4) Move all such code blocks to <script></script> elements on the page.");
                }

                // Rethrowing the exception variable restarts the stack trace at this line.
                throw ex;
            }
        }

        /// <summary>
        /// Passes through the render and menu flags that the shared helper uses to decide which
        /// theme includes are needed.
        /// </summary>
        protected void AddThemeSpecificIncludes(string theme, ref PortalFrameworkHeadFilter filter)
        {
            common.AddThemeSpecificIncludes(theme, ref filter, EnablePortalRender, enablePrimaryMenuControl, enableSecondaryMenuControl);
        }

        //
        // Shared properties
        [PortalFrameworkBaseSharedProperty()]
        public bool EnablePortalRender
        {
            get { return _enablePortalRender; }
            set { _enablePortalRender = value; }
        }

        //
        // Private functions
        //
        private Hashtable GetRenderablePortalControls()
        {
            // Keys are the template's token names. Adding a key twice throws, so each token may be
            // added at most once.
            Hashtable ht = new Hashtable();

            //
            // Only populate these controls if the application developer calls for PF to render
            //
            if (this.EnablePortalRender)
            {
                if (enableLogoControl)
                {
                    ht.Add("LOGO", this.GetLogoControl());
                }

                if (enableLogoTextControl)
                {
                    ht.Add("LOGO_TEXT", this.GetLogoTextControl());
                }

                if (enableFooterControl)
                {
                    ht.Add("FOOTER_CONTROL", this.GetFooterControl());
                }

                if (enableApplicationAlertingControl)
                {
                    ht.Add("APPLICATION_ALERTING", this.GetApplicationAlertingControl());
                }

                // When alerting is off, this inline style is put into the template's switch slot
                // to hide the alert area.
                if (!enableApplicationAlertingControl)
                {
                    ht.Add("APPLICATION_ALERTING_SWITCH", new LiteralControl("style='visibility: collapse; display:none;'"));
                }

                if (enableWelcomeTextControl)
                {
                    ht.Add("WELCOME_TEXT", this.GetWelcomeControl());
                }

                // Welcome text and welcome date are controlled by the same flag.
                if (enableWelcomeTextControl)
                {
                    ht.Add("WELCOME_DATE", this.GetWelcomeDateControl());
                }

                if (enablePrimaryMenuControl)
                {
                    ht.Add("PRIMARY_MENU", this.GetPrimaryMenuControl());
                }

                if (enableSecondaryMenuControl)
                {
                    ht.Add("SECONDARY_MENU", this.GetSecondaryMenuControl());
                }

                // For the TRAN theme the fancytree script is added even when the left nav is off.
                // It can be requested a second time just below. Whether that duplicates the tag
                // depends on AddJavascript.
                if (PortalWebResource.GetTheme().Equals("TRAN"))
                {
                    AddJavascript(PortalWebResource.GetResourceUrl(PortalWebResource.GetThemeBaseUrl() + "scripts/jQuery/jquery-fancytree.js")); 
                }

                if (enableLeftNavigationControl)
                {
                    // The DCE theme gets no left-nav scripts, but it still receives the left-nav
                    // markup.
                    if (!(PortalWebResource.GetTheme().Equals("DCE")))
                    {
                        AddJavascript(PortalWebResource.GetResourceUrl(PortalWebResource.GetThemeBaseUrl() + "scripts/jQuery/jquery-fancytree.js"));
                        AddJavascript(PortalWebResource.GetResourceUrl(PortalWebResource.GetThemeBaseUrl() + "scripts/jQuery/jQueryLeftnav.js"));
                    }

                    ht.Add("LEFT_NAVIGATION", this.GetLeftNavigationControl());
                    ht.Add("LEFT_NAV_WIDTH", new LiteralControl(common.GetLeftNavWidthControl()));
                    if (!AddLeftNavExpand())
                    {
                        // Emits a CSS class name into the template to hide the expand control.
                        ht.Add("HIDE_LEFT_NAV_EXPAND", new LiteralControl("pfsHidden"));
                    }

                }

                if (enableLeftNavigationResizeControl)
                {
                    ht.Add("NAVIGATION_RESIZE", new LiteralControl(common.GetEnableNavigationResizeControl()));
                }

                if (enablePageActionIconsControl)
                {
                    ht.Add("PAGE_ACTION_ICONS", this.GetPageActionIconsControl());
                }

                if (enableSearchControl)
                {
                    ht.Add("SEARCH", this.GetSearchControl());
                }

                if (enableBreadCrumbsControl)
                {
                    ht.Add("BREAD_CRUMBS", this.GetBreadCrumbsControl());
                }

                if (enableAboveLeftNavControl)
                {
                    ht.Add("ABOVE_LEFT_NAV", this.GetAboveLeftNavControl());
                }

                if (enableBelowLeftNavControl)
                {
                    ht.Add("BELOW_LEFT_NAV", this.GetBelowLeftNavControl());
                }

                if (enableFontResizing)
                {
                    ht.Add("FONT_RESIZING", this.GetFontSizeControl());
                }

                if (enablePageWidthControl)
                {
                    ht.Add("PAGE_WIDTH_ICON", this.GetPageWidthIconControl());
                }

                // should noscript be enabled, this will appear in this collection of controls
                if (common.IsNoScriptEnabled())
                {
                    ht.Add("NOSCRIPT_LINKS", new LiteralControl(common.GetNoScriptControl()));
                }
            }

            // Required base library behaviors (not depending on portal render being enabled)
            ht.Add("BANNER_CLASS", this.GetBannerClassControl());
            // These three entries are always added, even when portal rendering is disabled.
            ht.Add("PAGE_WIDTH", this.GetPageWidthStyleControl());
            ht.Add("PAGE_BUTTON_BAR", this.GetPageButtonBar());

            return ht;
        }

        /// <summary>
        /// The caller adds this after the other controls are built, so scripts they register are
        /// included.
        /// </summary>
        private void AddLifecycleDependentControls(Hashtable ht)
        {
            // this needs added manually because of its capability to pick up objects added by preceeding directives
            ht.Add("ADD_JAVASCRIPT", new LiteralControl(this.common.GetAddJavascriptControl()));
        }

        //
        // Shared methods
        //

        [PortalFrameworkBaseSharedFunction()]
        protected virtual Control GetFontSizeControl()
        {
            // The shared Get... members below are virtual wrappers around PortalCommon output, so
            // a derived page can replace any single portal section.
            return new LiteralControl(common.GetFontSizeControl());
        }

        [PortalFrameworkBaseSharedFunction()]
        protected virtual Control GetAboveLeftNavControl()
        {
            return new LiteralControl(common.GetAboveLeftNavControl());
        }

        [PortalFrameworkBaseSharedFunction()]
        protected virtual Control GetBelowLeftNavControl()
        {
            return new LiteralControl(common.GetBelowLeftNavControl());
        }

        [PortalFrameworkBaseSharedFunction()]
        protected virtual Control GetWelcomeControl()
        {
            return new LiteralControl(common.GetWelcomeControl());
        }

        [PortalFrameworkBaseSharedFunction()]
        protected virtual Control GetWelcomeDateControl()
        {
            return new LiteralControl(common.GetWelcomeDateControl());
        }

        [PortalFrameworkBaseSharedFunction()]
        protected virtual Control GetSearchControl()
        {
            return new LiteralControl(common.GetSearchControl());
        }

        [PortalFrameworkBaseSharedFunction()]
        protected virtual Control GetPageActionIconsControl()
        {
            return new LiteralControl(common.GetPageActionIconsControl());
        }

        [PortalFrameworkBaseSharedFunction()]
        protected virtual Control GetPageWidthIconControl()
        {
            // The flag is passed through so the helper can tell whether page-width markup is
            // wanted.
            return new LiteralControl(common.GetPageWidthIconControl(this.enablePageWidthControl));
        }

        [PortalFrameworkBaseSharedFunction()]
        protected virtual Control GetLogoTextControl()
        {
            return new LiteralControl(common.GetLogoTextControl());
        }

        [PortalFrameworkBaseSharedFunction()]
        protected virtual Control GetFooterControl()
        {
            return new LiteralControl(common.GetFooterControl());
        }

        [PortalFrameworkBaseSharedFunction()]
        protected virtual Control GetApplicationAlertingControl()
        {
            return new LiteralControl(common.GetApplicationAlertingControl());
        }

        [PortalFrameworkBaseSharedFunction()]
        protected virtual Control GetBannerClassControl()
        {
            return new LiteralControl(common.GetBannerClassControl());
        }

        [PortalFrameworkBaseSharedFunction()]
        protected virtual Control GetGeneratedStylesControl()
        {
            return new LiteralControl(common.GetGeneratedStylesControl());
        }

        [PortalFrameworkBaseSharedFunction()]
        protected virtual Control GetPageWidthStyleControl()
        {
            // This is built even when portal rendering is off, because the PAGE_WIDTH entry is
            // always added.
            return new LiteralControl(common.GetPageWidthStyleControl(this.enablePageWidthControl));
        }

        [PortalFrameworkBaseSharedFunction()]
        protected void AddBreadCrumb(string displayText, string navigationUrl)
        {
            common.AddBreadCrumb(displayText, navigationUrl);
        }

        [PortalFrameworkBaseSharedProperty()]
        protected TabView GetTabView
        {
            get
            {
                return common.GetTabView;
            }
        }

        [PortalFrameworkBaseSharedFunction()]
        protected virtual Control GetBreadCrumbsControl()
        {
            return new LiteralControl(common.GetBreadCrumbsControl());
        }

        [PortalFrameworkBaseSharedFunction()]
        protected virtual System.Collections.ArrayList GetBreadCrumbsList()
        {
            return common.GetBreadCrumbsList();
        }

        [PortalFrameworkBaseSharedFunction()]
        protected virtual void SetBreadCrumbsList()
        {
            common.SetBreadCrumbsList();
        }

        [PortalFrameworkBaseSharedFunction()]
        protected virtual Control GetPageButtonBar()
        {
            return new LiteralControl(common.GetPageButtonBar());
        }

        [PortalFrameworkBaseSharedFunction()]
        protected void ClearBreadCrumbs() {
            common.ClearBreadCrumbs();
        }

        /// <summary>
        /// Wired in OnInit as the roles delegate, so an override changes the roles the common code
        /// uses.
        /// </summary>
        [PortalFrameworkBaseSharedFunction()]
        protected virtual string GetUsersRoles()
        {
            return common.GetUsersRoles();
        }

        [PortalFrameworkBaseSharedFunction()]
        protected virtual Control GetPrimaryMenuControl()
        {
            return new LiteralControl(common.GetPrimaryMenuControl());

        }

        [PortalFrameworkBaseSharedFunction()]
        protected virtual Control GetSecondaryMenuControl()
        {
            return new LiteralControl(common.GetSecondaryMenuControl());
        }

        [PortalFrameworkBaseSharedFunction()]
        protected Control GetLeftNavigationControl()
        {
            return new LiteralControl(common.GetLeftNavigationControl());
        }

        /// <summary>
        /// Generate a SiteMap control using hierarchal site structure.
        /// <para>&#160;</para>
        /// </summary>
        /// <param name="controller">the menu controller use to generate the SiteMap</param>
        /// <param name="list">the array list represention of the current breadcrumb trail</param>
        /// <returns></returns>
        /// /// <remarks>
        /// <para> >>>>> DEPRECATION NOTICE <<<<<</para>
        /// <para>Original signature took an XML Document in lieu of the ArrayList.  We created this function to 
        /// accomodate the portal GeneratedExpansion feature which prefers to work on a non-expaned SiteMap XML
        /// Document.  We default this pattern to be handled by the <see cref="Midebex.Enterprise.Portal.Utilities.PortalApplication.GetPortalDefinitionToBeMergedFromPortalApplication()">
        /// GetPortalDefinitionToBeMergedFromPortalApplication()</see>.  We default this to be handled by in that 
        /// manner because of how to portal framework functions with PF design and performance aspects.</para>
        /// </remarks>
        [PortalFrameworkBaseSharedFunction()]
        protected virtual Control GetSiteMapControl(MenuController controller, ArrayList list)
        {
            return new LiteralControl(common.GetSiteMapControl(controller, list));
        }

        /// <summary>
        /// Generate a SiteMap control using hierarchal site structure.
        /// <para>&#160;</para>
        /// </summary>
        /// <returns></returns>
        [PortalFrameworkBaseSharedFunction()]
        protected Control GetSiteMapControl()
        {
            return new LiteralControl(common.GetSiteMapControl());
        }

        /// <summary>
        /// Generate a SiteMap control using the grid layout div control.
        /// <para>&#160;</para>
        /// </summary>
        /// <param name="controller">the menu controller use to generate the SiteMap</param>
        /// <param name="list">the array list represention of the current breadcrumb trail</param>
        /// <returns></returns>
        /// <remarks>
        /// <para> >>>>> DEPRECATION NOTICE <<<<<</para>
        /// <para>Original signature took an XML Document in lieu of the ArrayList.  We created this function to 
        /// accomodate the portal GeneratedExpansion feature which prefers to work on a non-expaned SiteMap XML
        /// Document.  We default this pattern to be handled by the <see cref="Midebex.Enterprise.Portal.Utilities.PortalApplication.GetPortalDefinitionToBeMergedFromPortalApplication()">
        /// GetPortalDefinitionToBeMergedFromPortalApplication()</see>.  We default this to be handled by in that 
        /// manner because of how to portal framework functions with PF design and performance aspects.</para>
        /// </remarks>
        [PortalFrameworkBaseSharedFunction()]
        protected virtual Control GetSiteMapControlDivLayout(MenuController controller, ArrayList list)
        {
            return new LiteralControl(common.GetSiteMapControlDivLayout(controller, list));
        }

        [PortalFrameworkBaseSharedFunction()]
        protected Control GetSiteMapControlDivLayout()
        {
            return new LiteralControl(common.GetSiteMapControlDivLayout());
        }

        [PortalFrameworkBaseSharedFunction()]
        protected Control GetSiteMapControl(XmlDocument xdoc)
        {
            return new LiteralControl(common.GetSiteMapControl(xdoc));
        }

        [PortalFrameworkBaseSharedFunction()]
        protected virtual Control GetLogoControl()
        {
            return new LiteralControl(common.GetLogoControl());
        }

        //
        // Private methods
        //

        //
        // Retrieve raw template text from the filesystem
        //
        private enum pageTemplateType { Default, NoLeftNav, PortalRenderingDisabled };

        /// <summary>
        /// A configured template path takes precedence over every template type, including the
        /// disabled-rendering one.
        /// </summary>
        private string GetTemplateFn(pageTemplateType ptt)
        {
            string templateFn = ConfigFileReader.ReadNonRequiredConfigItem("PortalFramework.TemplateFn");
            if (templateFn != null)
            {
                return templateFn;
            }

            string fn = null;

            switch (ptt)
            {
                case pageTemplateType.Default:
                    // Template files are resolved from the base theme path of the current context.
                    fn = Path.Combine(PortalWebResource.GetBaseThemePath(context), "pageTemplate.st");
                    break;
                case pageTemplateType.NoLeftNav:
                    fn = Path.Combine(PortalWebResource.GetBaseThemePath(context), "noLNavPageTemplate.st");
                    break;
                case pageTemplateType.PortalRenderingDisabled:
                    fn = Path.Combine(PortalWebResource.GetBaseThemePath(context), "noPortalRenderingPageTemplate.st");
                    break;
            }
            return fn;
        }

        //
        // Method locates index of the HtmlForm Control
        //
        private int GetIndexOfFormControl(bool hasMasterPage)
        {
            ControlCollection collection;
            if (hasMasterPage)
            {
                // When a master page exists, the form is searched among the children of the first
                // control, taken to be the master.
                collection = this.Controls[0].Controls;
            }
            else
            {
                collection = this.Controls;  // for pages without a master page
            }

            for (int i = 0; i < collection.Count; i++)
            {
                if (collection[i] is HtmlForm)
                {
                    return i;
                }
            }

            return -1;
        }

        //
        // Method determines if given page has Master Page class
        //
        private bool doesPageHaveMasterPage(Page pg)
        {
            Type o = pg.GetType();
            // Found by reflection on the runtime type. The result is true only when the Master
            // property exists and is non-null.
            PropertyInfo masterPageProp = o.GetProperty("Master");
            if ((masterPageProp != null) && (masterPageProp.GetValue(pg, null) != null))
            {
                return true;
            }
            return false;
        }

        //
        // Shared functions
        //
        [PortalFrameworkBaseSharedFunction()]
        public static void ClearInternalPortalCache(Page page)
        {
            // Removes cached portal definition documents from application state so they are
            // rebuilt on the next request. This affects every user.
            foreach (string key in page.Application.AllKeys)
            {
                if (key.StartsWith("PFS.XmlDocument_") || key.StartsWith("PFS.GetPortalDefinitionToBeMergedFromPACache_"))
                {
                    page.Application[key] = null;
                    page.Application.Remove(key);
                }
            }
        }

        [PortalFrameworkBaseSharedFunction()]
        protected virtual MenuController GetMenuController()
        {
            return common.GetMenuController();
        }

        /// <summary>
        /// DO NOT USE as of 2011-07-05
        /// 
        /// THIS WILL BE REMOVED OR MADE PRIVATE AS OF THE NEXT REQUIRED CHANGE
        /// TO PortalFrameworkBase
        /// 
        /// Function returns the SiteMapXmlDocument
        /// </summary>
        /// <returns></returns>
        [PortalFrameworkBaseSharedFunction()]
        protected XmlDocument GetPortalDefinitionDocument()
        {
            return common.GetPortalDefinitionDocument();
        }

        [PortalFrameworkBaseSharedFunction()]
        public static void CachedCallTo_GetPortalDefinitionDocument(Page page, out XmlDocument xdoc, out bool cacheHit, out string key, string fn)
        {
            // DEPRECATION - change to HttpContext
            PortalCommon.CachedCallTo_GetPortalDefinitionDocument(HttpContext.Current, out xdoc, out cacheHit, out key, fn);
        }

        [PortalFrameworkBaseSharedFunction]
        protected void CachedCallTo_GetPortalDefinitionToBeMergedFromPACache(out XmlDocument xdoc, out bool cacheHit, out string key)
        {
            common.CachedCallTo_GetPortalDefinitionToBeMergedFromPACache(out xdoc, out cacheHit, out key);
        }

        /// <summary>
        /// Return SiteMapXml provided by the portal application.  This will be merged w/ other file locations
        /// using the initial xdoc as the 'base' document.  This should contain pages that need integration
        /// from outside of the AppHarness.
        /// 
        /// This was deprecated and removed from our solutions.  Our design dictates what conflicts the two (expanded and non-expanded)
        /// menu XML structures.
        /// </summary>
        /// <returns></returns>        
        [PortalFrameworkBaseSharedFunction()]
        [Obsolete("This method is obsolete", true)]
        protected XmlDocument GetPortalDefinitionToBeMergedFromPACache()
        {
            return common.GetPortalDefinitionToBeMergedFromPACache();
        }

        /// <summary>
        /// _getPortalDefinitionToBeMergedFromPortalApplication() used in the templates to generate
        /// the deprecated Menu XML if DisableTabContext returned true.
        /// </summary>
        /// <returns></returns>
        [PortalFrameworkBaseSharedFunction()]
        protected virtual XmlDocument GetPortalDefinitionToBeMergedFromPortalApplication()
        {
            // Returns null by default. A derived page overrides this to supply definition XML; it
            // is wired into the common code in OnInit.
            return null;
        }

        [PortalFrameworkBaseSharedFunction()]
        protected virtual bool DisableTabContext()
        {
            return common.DisableTabContext();
        }

        [PortalFrameworkBaseSharedFunction()]
        protected void AddStyleSheetReference(string stylesheet)
        {
            common.AddStyleSheetReference(stylesheet);
        }

        [PortalFrameworkBaseSharedFunction()]
        protected void AddJavascript(string javascript)
        {
            common.AddJavascript(javascript);
        }

        [PortalFrameworkBaseSharedFunction()]
        protected void AddJavascriptDynamic(string script)
        {
            common.AddJavascriptDynamic(script);
        }

        [PortalFrameworkBaseSharedFunction()]
        protected void AddJavascriptTop(string javascript)
        {
            common.AddJavascriptTop(javascript);
        }

        [PortalFrameworkBaseSharedFunction()]
        protected MenuItem GetMenuItemFromUrl(string url)
        {
            return common.GetMenuItemFromUrl(url);
        }

        [PortalFrameworkBaseSharedFunction()]
        protected bool AddLeftNavExpand()
        {
            return common.AddLeftNavExpand();
        }

        protected enum LeftNavDisplayBehavior
        {
            Show,
            Hide,
            Auto
        }

        [PortalFrameworkBaseSharedFunction()]
        protected LeftNavDisplayBehavior GetLeftNavDisplayBehavior()
        {
            // Maps the common enum to this class's enum one value at a time. Any value not listed
            // here throws.
            switch (common.GetLeftNavDisplayBehavior())
            {
                case PortalCommon.LeftNavDisplayBehavior.Auto: return LeftNavDisplayBehavior.Auto;
                case PortalCommon.LeftNavDisplayBehavior.Hide: return LeftNavDisplayBehavior.Hide;
                case PortalCommon.LeftNavDisplayBehavior.Show: return LeftNavDisplayBehavior.Show;
                default:
                    throw new Exception("");
            }
        }

        /// <summary>
        /// Returns full URL path to the theme folder
        /// </summary>
        /// <returns>System.String</returns>
        [PortalFrameworkBaseSharedFunction()]
        protected string GetThemeBaseUrl()
        {
            return common.GetThemeBaseUrl();
        }
    }
}
