using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Configuration;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.SessionState;
using System.Xml;

using Midebex.Enterprise.ExceptionManagement;
using Midebex.Enterprise.Portal.Utilities;
namespace Midebex.Enterprise.PortalFramework
{
  /// <summary>
  /// Shared-method checks are enforced on this base, so members marked as shared here form the
  /// surface that derived portal controllers rely on.
  /// </summary>
  [PortalFrameworkBaseImplementation(EnforceSharedMethodChecks = true)]
  public abstract class PortalFrameworkMasterBaseControllerMVC4 : Controller
  {
    private PortalCommon common;
    protected bool enablePageWidthControl;
    protected bool enableFooterControl;
    protected bool enableLeftNavigationResizeControl;
    protected bool enablePageActionIconsControl;
    protected bool enableFontResizing;
    protected bool enableSEOHeadReordering;
    
    /// <summary>
    /// The whole portal frame is built here, before any action runs, so derived controllers must
    /// set their enable flags and documentDomain in field initializers or the constructor.
    /// </summary>
    protected override void Initialize(RequestContext requestContext)
    {
      base.Initialize(requestContext);
      
      // A new PortalCommon is created per controller instance and bound to the current
      // HttpContext, so breadcrumbs, scripts and stylesheets added through it belong to this
      // request only.
      common = new PortalCommon(System.Web.HttpContext.Current);
      // Both delegates must be set before PrepareForRenderPortal, because the merge step and the
      // role lookup can run while the portal is prepared.
      common._getPortalDefinitionToBeMergedFromPortalApplication = GetPortalDefinitionToBeMergedFromPortalApplication;
      common._getUsersRolesDelegate = GetUsersRoles;
      common.PrepareForRenderPortal(OnPreInit, null);
      // Rendering calls back into SetControlData and GetRenderablePortalControls, so overrides of
      // the Get*Control methods are already in effect at this point.
      common.RenderPortal(
        SetControlData,
        GetRenderablePortalControls,
        documentDomain,
        EnablePortalRender,
        enableThemeBasedStyles,
        enablePrimaryMenuControl,
        enableSecondaryMenuControl,
        enableSEOHeadReordering);
    }

    protected virtual void OnPreInit(System.EventArgs e)
    {
    }

    /// <summary>
    /// Copies each rendered fragment into ViewData under a "PFS_" prefix, for example "LOGO"
    /// becomes ViewData["PFS_LOGO"]. A null or non-string value becomes an empty string, so views
    /// never read null.
    /// </summary>
    private void SetControlData(Hashtable renderableControls)
    {
      foreach (string key in renderableControls.Keys)
      {
        object o = renderableControls[key];
        string sResult = ((o != null) && (o is string)) ? o as string : string.Empty;
        string keyName = "PFS_" + key;
        ViewData[keyName] = sResult;
        // The same page width is also stored under a second key, e.g. "PFS_PAGE_WIDTH2", so
        // layouts that use it twice have a key for each place.
        if (key == "PAGE_WIDTH")
        {
          ViewData[keyName + "2"] = sResult;
        }
        // The left-nav width is copied to the keys ending 2, 3 and 4, giving four identical
        // entries for layouts that emit it in several places.
        if (key == "LEFT_NAV_WIDTH")
        {
          ViewData[keyName + "2"] = sResult;
          ViewData[keyName + "3"] = sResult;
          ViewData[keyName + "4"] = sResult;
        }
      }
    }

    protected void AddThemeSpecificIncludes(string theme, ref PortalFrameworkHeadFilter filter)
    {
      common.AddThemeSpecificIncludes(theme, ref filter, EnablePortalRender, enablePrimaryMenuControl, enableSecondaryMenuControl);
    }

    protected string documentDomain = string.Empty;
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
    protected bool enableBannerBackgroundImageControl = true;
    protected bool enableThemeBasedStyles = true;
    /// <summary>
    /// Allows to control whether the portal will be rendered or not (global portal control)
    /// </summary>
    [PortalFrameworkBaseSharedProperty]
    public bool EnablePortalRender
    {
      get
      {
        return _enablePortalRender;
      }
      set
      {
        _enablePortalRender = value;
      }
    }
    bool _enablePortalRender = true;

    /// <summary>
    /// Builds the key-to-HTML table for the frame. While EnablePortalRender is false only the four
    /// keys added after the block are produced, so banner class, page width, button bar and scripts
    /// are always present.
    /// </summary>
    private Hashtable GetRenderablePortalControls()
    {
      Hashtable hash = new Hashtable();
      if (EnablePortalRender)
      {
        if (enableLogoControl) { hash.Add("LOGO", GetLogoControl()); }
        if (enableLogoTextControl) { hash.Add("LOGO_TEXT", GetLogoTextControl()); }
        if (enableFooterControl) { hash.Add("FOOTER_CONTROL", GetFooterControl()); }
        if (enableApplicationAlertingControl) { hash.Add("APPLICATION_ALERTING", GetApplicationAlertingControl()); }
        // When alerting is off this key carries an inline style that hides the alerting area
        // instead of leaving it empty.
        if (!enableApplicationAlertingControl) { hash.Add("APPLICATION_ALERTING_SWITCH", "style='visibility: collapse; display:none;'"); }
        if (enableWelcomeTextControl) { hash.Add("WELCOME_TEXT", GetWelcomeControl()); }
        if (enableWelcomeTextControl) { hash.Add("WELCOME_DATE", GetWelcomeDateControl()); }
        if (enablePrimaryMenuControl) { hash.Add("PRIMARY_MENU", GetPrimaryMenuControl()); }
        if (enableSecondaryMenuControl) { hash.Add("SECONDARY_MENU", GetSecondaryMenuControl()); }
        // The tree and left-nav scripts are registered before ADD_JAVASCRIPT is read further down.
        // That key gathers the script list, so moving this block after it would drop both scripts.
        if (enableLeftNavigationControl)
        {
          AddJavascript(PortalWebResource.GetResourceUrl(PortalWebResource.GetThemeBaseUrl() + "scripts/jQuery/jquery-fancytree.js"));
          AddJavascript(PortalWebResource.GetResourceUrl(PortalWebResource.GetThemeBaseUrl() + "scripts/jQuery/jQueryLeftnav.js"));
          hash.Add("LEFT_NAVIGATION", GetLeftNavigationControl());
          hash.Add("LEFT_NAV_WIDTH", common.GetLeftNavWidthControl());
          // The "pfsHidden" class is added only when expanding is not allowed, so the expand
          // control is shown unless AddLeftNavExpand returns false.
          if (!AddLeftNavExpand()) { hash.Add("HIDE_LEFT_NAV_EXPAND", "pfsHidden"); }
        }
        if (enableLeftNavigationResizeControl) { hash.Add("NAVIGATION_RESIZE", common.GetEnableNavigationResizeControl()); }
        if (enablePageActionIconsControl) { hash.Add("PAGE_ACTION_ICONS", GetPageActionIconsControl()); }
        if (enableSearchControl) { hash.Add("SEARCH", GetSearchControl()); }
        if (enableBreadCrumbsControl) { hash.Add("BREAD_CRUMBS", GetBreadCrumbsControl()); }
        if (enableAboveLeftNavControl) { hash.Add("ABOVE_LEFT_NAV", GetAboveLeftNavControl()); }
        if (enableBelowLeftNavControl) { hash.Add("BELOW_LEFT_NAV", GetBelowLeftNavControl()); }
        if (enableFontResizing) { hash.Add("FONT_RESIZING", GetFontSizeControl()); }
        if (enablePageWidthControl) { hash.Add("PAGE_WIDTH_ICON", GetPageWidthIconControl()); }
        if (common.IsNoScriptEnabled()) { hash.Add("NOSCRIPT_LINKS", common.GetNoScriptControl()); }
      }
      hash.Add("BANNER_CLASS", GetBannerClassControl());
      hash.Add("PAGE_WIDTH", GetPageWidthStyleControl());
      hash.Add("PAGE_BUTTON_BAR", GetPageButtonBar());
      // Must stay the last entry, since it renders the scripts added by the steps above.
      hash.Add("ADD_JAVASCRIPT", common.GetAddJavascriptControl());
      return hash;
    }

    /// <summary>
    /// Enable generation of the Font Size Control in the associated theme
    /// </summary>
    [PortalFrameworkBaseSharedFunction]
    protected virtual string GetFontSizeControl()
    {
      return common.GetFontSizeControl();
    }

    /// <summary>
    /// Enable generation of the Above LeftNav Control in the associated theme
    /// </summary>
    [PortalFrameworkBaseSharedFunction]
    protected virtual string GetAboveLeftNavControl()
    {
      return common.GetAboveLeftNavControl();
    }

    /// <summary>
    /// Enable generation of the Bellow LeftNav Control in the associated theme
    /// </summary>
    [PortalFrameworkBaseSharedFunction]
    protected virtual string GetBelowLeftNavControl()
    {
      return common.GetBelowLeftNavControl();
    }

    /// <summary>
    /// Enable generation of the welcome control in the associated theme
    /// </summary>
    [PortalFrameworkBaseSharedFunction]
    protected virtual string GetWelcomeControl()
    {
      return common.GetWelcomeControl();
    }

    /// <summary>
    /// Enable generation of the welcome date in the associated theme
    /// </summary>
    [PortalFrameworkBaseSharedFunction]
    protected virtual string GetWelcomeDateControl()
    {
      return common.GetWelcomeDateControl();
    }

    /// <summary>
    /// Enable generation of the search control in the associated theme
    /// </summary>
    [PortalFrameworkBaseSharedFunction]
    protected virtual string GetSearchControl()
    {
      return common.GetSearchControl();
    }

    /// <summary>
    /// Enable generation of the PageActionIcons control in the associated theme
    /// </summary>
    [PortalFrameworkBaseSharedFunction]
    protected virtual string GetPageActionIconsControl()
    {
      return common.GetPageActionIconsControl();
    }

    /// <summary>
    /// Enable generation of the PageWidthIcon control in the associated theme
    /// </summary>
    [PortalFrameworkBaseSharedFunction]
    protected virtual string GetPageWidthIconControl()
    {
      return common.GetPageWidthIconControl(enablePageWidthControl);
    }

    /// <summary>
    /// Enable generation of the logo text control in the associated theme
    /// </summary>
    [PortalFrameworkBaseSharedFunction]
    protected virtual string GetLogoTextControl()
    {
      return common.GetLogoTextControl();
    }

    /// <summary>
    /// Enable generation of the footer control in the associated theme
    /// </summary>
    [PortalFrameworkBaseSharedFunction]
    protected virtual string GetFooterControl()
    {
      return common.GetFooterControl();
    }

    /// <summary>
    /// Enable generation of the GetApplicationAlerting control in the associated theme
    /// </summary>
    [PortalFrameworkBaseSharedFunction]
    protected virtual string GetApplicationAlertingControl()
    {
      return common.GetApplicationAlertingControl();
    }

    /// <summary>
    /// Enable generation of the GetBannerClass control in the associated theme
    /// </summary>
    [PortalFrameworkBaseSharedFunction]
    protected virtual string GetBannerClassControl()
    {
      return common.GetBannerClassControl();
    }

    /// <summary>
    /// Enable generation of the getGeneratedStyles control in the associated theme
    /// </summary>
    [PortalFrameworkBaseSharedFunction]
    protected virtual string GetGeneratedStylesControl()
    {
      return common.GetGeneratedStylesControl();
    }

    /// <summary>
    /// Enable generation of the pageWidth control in the associated theme
    /// </summary>
    [PortalFrameworkBaseSharedFunction]
    protected virtual string GetPageWidthStyleControl()
    {
      return common.GetPageWidthStyleControl(enablePageWidthControl);
    }

    /// <summary>
    /// Function to add to the breadcrumb array a breadcrumb to be loaded onto the page
    /// </summary>
    /// <param name="displayText">string containing the text to display</param>
    /// <param name="navigationUrl">string containing the URL either relative or full</param>
    [PortalFrameworkBaseSharedFunction]
    protected void AddBreadCrumb(string displayText, string navigationUrl)
    {
      common.AddBreadCrumb(displayText, navigationUrl);
    }

    /// <summary>
    /// Sends the TabView arraylist to the calling page. This version of GetTabView will return
    /// the entire arraylist, as saved in the views_CtlPF_hdnViewPageTabs<brand>.asp, instead of filtering
    /// that list to display only those views that apply to this page.
    /// </summary>
    [PortalFrameworkBaseSharedProperty]
    protected TabView GetTabView
    {
      get
      {
        return common.GetTabView;
      }
    }

    /// <summary>
    /// Function to retrieve breadcrumbs from the view_CtlNAV_LeftNav<brand> page
    /// function sets the list arraylist to be used later
    /// </summary>
    [PortalFrameworkBaseSharedFunction]
    protected string GetBreadCrumbsControl()
    {
      return common.GetBreadCrumbsControl();
    }

    /// <summary>
    /// Allows accessibility to the complete list of breadcrumbs from the calling page
    /// </summary>
    /// <returns>ArrayList containing the breadcrumbs</returns>
    [PortalFrameworkBaseSharedFunction]
    protected virtual ArrayList GetBreadCrumbsList()
    {
      return common.GetBreadCrumbsList();
    }

    /// <summary>
    /// Sets the list as if it was set in the BuildNavigationBar() function call. 
    /// </summary>
    [PortalFrameworkBaseSharedFunction]
    protected virtual void SetBreadCrumbsList()
    {
      common.SetBreadCrumbsList();
    }

    /// <summary>
    /// Function to wrap the work involved with the PageButtonBar method
    /// </summary>
    [PortalFrameworkBaseSharedFunction]
    protected virtual string GetPageButtonBar()
    {
      return common.GetPageButtonBar();
    }

    /// <summary>
    /// Function to clear the breadcrumbs between sites
    /// </summary>
    [PortalFrameworkBaseSharedFunction]
    protected void ClearBreadCrumbs()
    {
      common.ClearBreadCrumbs();
    }

    /// <summary>
    /// Function to return users current role(s) that are defined in the Navigation page
    /// </summary>
    [PortalFrameworkBaseSharedFunction]
    protected virtual string GetUsersRoles()
    {
      return common.GetUsersRoles();
    }

    /// <summary>
    /// Calls BuildMenu API, Passing paramters got from PageController
    /// </summary>
    [PortalFrameworkBaseSharedFunction]
    protected virtual string GetPrimaryMenuControl()
    {
      return common.GetPrimaryMenuControl();
    }
  
    /// <summary>
    /// Calls BuildMenu API, Passing paramters got from PageController
    /// </summary>
    [PortalFrameworkBaseSharedFunction]
    protected  string GetSecondaryMenuControl()
    {
        return common.GetSecondaryMenuControl();
    }

    /// <summary>
    /// Calls BuildMenu API, Passing paramters got from PageController
    /// </summary>
    [PortalFrameworkBaseSharedFunction]
    protected  string GetLeftNavigationControl()
    {
        return common.GetLeftNavigationControl();
    }

    /// <summary>
    /// Calls BuildMenu API, Passing paramters got from PageController
    /// </summary>
    [PortalFrameworkBaseSharedFunction]
    protected virtual string GetSiteMapControl(MenuController controller, ArrayList list)
    {
        return common.GetSiteMapControl(controller, list);
    }

    /// <summary>
    /// Calls BuildMenu API, Passing paramters got from PageController
    /// </summary>
    [PortalFrameworkBaseSharedFunction]
    protected string GetSiteMapControl()
    {
        return common.GetSiteMapControl();
    }

    /// <summary>
    /// Calls BuildMenu API, Passing paramters got from PageController
    /// </summary>
    [PortalFrameworkBaseSharedFunction]
    protected virtual string GetSiteMapControlDivLayout(MenuController controller, System.Collections.ArrayList list)
    {
        return common.GetSiteMapControlDivLayout(controller, list);
    }

    /// <summary>
    /// Calls BuildMenu API, Passing paramters got from PageController
    /// </summary>
    [PortalFrameworkBaseSharedFunction]
    protected string GetSiteMapControlDivLayout()
    {
        return common.GetSiteMapControlDivLayout();
    }

    /// <summary>
    /// Calls BuildMenu API, Passing paramters got from PageController
    /// </summary>
    [PortalFrameworkBaseSharedFunction]
    protected  string GetSiteMapControl(XmlDocument xdoc)
    {
        return common.GetSiteMapControl(xdoc);
    }

    /// <summary>
    /// Function to return the portal's Logo based on the portal details in the database
    /// </summary>
    [PortalFrameworkBaseSharedFunction]
    protected virtual string GetLogoControl()
    {
      return common.GetLogoControl();
    }

    /// <summary>
    /// Utility function to clear internal PortalFramework server-side cache
    /// </summary>
    [PortalFrameworkBaseSharedFunction]
    public static void ClearInternalPortalCache(HttpContextBase page)
    {
      // Only removes the portal-definition and merged-from-PA entries, leaving other Application
      // state alone. AllKeys is a snapshot array, so removing keys inside the loop does not break
      // the enumeration.
      foreach (string key in page.Application.AllKeys)
      {
        if (
          key.StartsWith("PFS.XmlDocument_")
          || key.StartsWith("PFS.GetPortalDefinitionToBeMergedFromPACache_")
          )
        {
          page.Application[key] = null;
          page.Application.Remove(key);
        }
      }
    }
    
    /// <summary>
    /// Create new MenuController object based on the current session's navigation definition XmlDocument
    /// </summary>
    /// <returns></returns>
    [PortalFrameworkBaseSharedFunction]
    protected virtual MenuController GetMenuController()
    {
      return common.GetMenuController();
    }

    /// <summary>
    /// Returns the Portal Definition Document (XMLDocument) based on the current session value
    /// </summary>
    /// <returns></returns>
    [PortalFrameworkBaseSharedFunction]
    protected XmlDocument GetPortalDefinitionDocument()
    {
      return common.GetPortalDefinitionDocument();
    }

    /// <summary>
    /// Wrapper function that checks the server's application cache to see if a local copy of the portal definition document (XML)
    /// already exists.  This function tightly integrates with GetPortalDefinitionDocument()
    /// </summary>
    /// <param name="xdoc"></param>
    /// <param name="cacheHit"></param>
    [PortalFrameworkBaseSharedFunction]
    public static void CachedCallTo_GetPortalDefinitionDocument(HttpContext page, out XmlDocument xdoc, out bool cacheHit, out string key, string fn)
    {
      PortalCommon.CachedCallTo_GetPortalDefinitionDocument(page, out xdoc, out cacheHit, out key, fn);
    }

    /// <summary>
    /// Determines whether the Portal Framework Server Cache has the XMLDocument for the portal definition
    /// normally located under the 'portalfiles' directory.
    /// </summary>
    /// <param name="xdoc"></param>
    /// <param name="cacheHit"></param>
    [PortalFrameworkBaseSharedFunction]
    protected void CachedCallTo_GetPortalDefinitionToBeMergedFromPACache(out XmlDocument xdoc, out bool cacheHit, out string key)
    {
      common.CachedCallTo_GetPortalDefinitionToBeMergedFromPACache(out xdoc, out cacheHit, out key);
    }

    /// <summary>
    /// This function normally returns null.  If a portal has a node with
    /// NodeType of type PortalApplication, a portal.NodeCollection server cache
    /// is checked to see if the target portal has already been cached.
    /// This is used to speed up the process in multi-portal applications
    /// </summary>
    [PortalFrameworkBaseSharedFunction]
    protected virtual XmlDocument GetPortalDefinitionToBeMergedFromPACache()
    {
      return common.GetPortalDefinitionToBeMergedFromPACache();
    }

    /// <summary>
    /// If a portal has a node with NodeType of type PortalApplication, then
    /// the target portal's XMLDocument (portal definition) should be cached 
    /// in the server application cache. (portal.NodeCollection)
    /// This virtual method will be overridden from parent controllers so that
    /// dynamic portals or commercial partners using LDAP may be 
    /// supported without a customized portal definition file. The intent of
    /// this function is specifically for single/multi portals primarily for 'PF'.
    /// This allows 'PF' to handle customer types without the complexity of portal management
    /// </summary>
    [PortalFrameworkBaseSharedFunction]
    protected virtual XmlDocument GetPortalDefinitionToBeMergedFromPortalApplication()
    {
      // Returns null by default, which means there is nothing to merge. Derived controllers
      // override it to supply a portal definition built at runtime.
      return null;
    }

    /// <summary>
    /// Cross Browser Storage using cookies is used for tabbed portals.  However,
    /// there's an edge case when multiple windows are opened, and no relevant history
    /// has been recorded in the cookie.
    /// Override this property by checked the fSingleWindow query string to be passed from Portal 007
    /// </summary>
    [PortalFrameworkBaseSharedFunction]
    protected virtual bool DisableTabContext()
    {
      return common.DisableTabContext();
    }

    /// <summary>
    /// Adds Stylesheet to Stylesheet ArrayList which can further be used to generate dynamic stylesheet references
    /// </summary>
    [PortalFrameworkBaseSharedFunction]
    protected void AddStyleSheetReference(string stylesheet)
    {
      common.AddStyleSheetReference(stylesheet);
    }

    /// <summary>
    /// Adds JavaScript references to a list that will eventually be rendered on the page
    /// </summary>
    [PortalFrameworkBaseSharedFunction]
    protected void AddJavascript(string javascript)
    {
      common.AddJavascript(javascript);
    }

    /// <summary>
    /// Page will build script string that will be rendered from client-side as javascript
    /// using the jQuery library.
    /// </summary>
    [PortalFrameworkBaseSharedFunction]
    protected void AddJavascriptDynamic(string script)
    {
      common.AddJavascriptDynamic(script);
    }


    /// <summary>
    /// Adds JavaScript references that will be placed before page load.
    /// </summary>
    [PortalFrameworkBaseSharedFunction]
    protected void AddJavascriptTop(string javascript)
    {
      common.AddJavascriptTop(javascript);
    }

    /// <summary>
    /// This function allows the parent page to retrieve a valid MenuItem object given a target URL.
    /// This is important because many of the properties of a menu item must be instantiated.
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    [PortalFrameworkBaseSharedFunction]
    protected MenuItem GetMenuItemFromUrl(string url)
    {
      return common.GetMenuItemFromUrl(url);
    }
    
    /// <summary>
    /// Allows/Disallows LeftNav to expand
    /// </summary>
    /// <returns></returns>
    [PortalFrameworkBaseSharedFunction]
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

    /// <summary>
    /// Maps the PortalCommon enum onto this class's own enum. Any value other than the three known
    /// ones throws.
    /// </summary>
    [PortalFrameworkBaseSharedFunction]
    protected LeftNavDisplayBehavior GetLeftNavDisplayBehavior()
    {
      switch (common.GetLeftNavDisplayBehavior())
      {
        case PortalCommon.LeftNavDisplayBehavior.Auto:
          return LeftNavDisplayBehavior.Auto;
        case PortalCommon.LeftNavDisplayBehavior.Hide:
          return LeftNavDisplayBehavior.Hide;
        case PortalCommon.LeftNavDisplayBehavior.Show:
          return LeftNavDisplayBehavior.Show;
        default:
          throw new Exception("");
      }
    }

    /// <summary>
    /// Returns the base url of the active theme
    /// </summary>
    [PortalFrameworkBaseSharedFunction]
    protected string GetThemeBaseUrl()
    {
      return common.GetThemeBaseUrl();
    }
  }
}
