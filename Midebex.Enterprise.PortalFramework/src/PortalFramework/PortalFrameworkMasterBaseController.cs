/*
 * Provides a base for MVC controllers that render a portal page shell. Initialize builds a
 * PortalCommon over the current request, wires this controller's overridable callbacks into it,
 * and asks it to render. RenderPortal is given GetRenderablePortalControls, which builds a table
 * of HTML fragments keyed by name according to the protected enable flags, and SetControlData,
 * which copies that table into ViewData under PFS_ keys for the views. Most other members are thin
 * overridable wrappers over the shared PortalCommon, so a derived controller can replace single
 * fragments. The flags are read during Initialize, so a derived controller sets them in its
 * constructor or field initializers.
 */
using System;
using System.Xml;
using System.Web.Mvc;
using System.Collections;
using System.Web;
using System.Runtime.CompilerServices;
using Midebex.Enterprise.Portal.Utilities;
using System.Collections.Generic;
using System.Security.Principal;
using System.Security;
using Midebex.Enterprise.ExceptionManagement;

namespace Midebex.Enterprise.PortalFramework
{
	[PortalFrameworkBaseImplementation(EnforceSharedMethodChecks=true)]
	public abstract class PortalFrameworkMasterBaseController : Controller
	{
		/// <summary>
		/// Created in Initialize. Every wrapper below dereferences it, so none of them may run
		/// before Initialize.
		/// </summary>
		private PortalCommon _common;
		#region Settings
		/// <summary>
		/// documentDomain and the flags below are passed to PortalCommon or checked in
		/// GetRenderablePortalControls. By default most fragments are on, while page width, footer,
		/// navigation resize, page action icons, font resizing and SEO head reordering are off.
		/// </summary>
		protected string documentDomain = "";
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
		protected bool enablePageWidthControl = false;
		protected bool enableFooterControl = false;
		protected bool enableLeftNavigationResizeControl = false;
		protected bool enablePageActionIconsControl = false;
		protected bool enableBannerBackgroundImageControl = true;
		protected bool enableThemeBasedStyles = true;
		protected bool enableFontResizing = false;
		protected bool enableSEOHeadReordering = false;
		/// <summary>
		/// Exposed through EnablePortalRender. When it is false, GetRenderablePortalControls skips
		/// every optional fragment and produces only the four entries added in every case.
		/// </summary>
		private bool _enablePortalRender = true;
		#endregion

		protected override void Initialize(System.Web.Routing.RequestContext requestContext)
		{
			// The base runs first so the controller's ControllerContext is set before any portal
			// callback can run.
			base.Initialize(requestContext);
			// PortalCommon is built from the static HttpContext.Current, not from requestContext.
			// It therefore depends on a live ASP.NET request rather than on the context passed in.
			_common = new PortalCommon(System.Web.HttpContext.Current);
			// Both delegates are assigned before PrepareForRenderPortal and RenderPortal. This way
			// PortalCommon reaches this controller's overrides of
			// GetPortalDefinitionToBeMergedFromPortalApplication and GetUsersRoles during those
			// calls.
			_common._getPortalDefinitionToBeMergedFromPortalApplication = new PortalCommon.GetPortalDefinitionToBeMergedFromPortalApplicationDelegate(GetPortalDefinitionToBeMergedFromPortalApplication);
			_common._getUsersRolesDelegate = new PortalCommon.GetUsersRolesDelegate(GetUsersRoles);
			// OnPreInit is passed as the pre-init hook, and its default does nothing. The second
			// argument is always null here.
			_common.PrepareForRenderPortal(new PortalCommon.OnPreInitDelegate(OnPreInit), null);
			// The flag values are read at this call, so changing them later in an action does not
			// affect this render.
			_common.RenderPortal(new PortalCommon.SetControlDataDelegate(SetControlData), new PortalCommon.GetRenderablePortalControlsDelegate(GetRenderablePortalControls), documentDomain, this.EnablePortalRender, enableThemeBasedStyles, enablePrimaryMenuControl, enableSecondaryMenuControl, enableSEOHeadReordering);



		}

		#region RenderPortal

		#region OnPreInit

		/// <summary>
		/// Overridable hook handed to PrepareForRenderPortal. The base version is empty.
		/// </summary>
		protected virtual void OnPreInit(EventArgs e)
		{

		}

		#endregion

		#region SetControlData

		/// <summary>
		/// Copies each entry into ViewData as "PFS_" + key. Any non-string value, including null,
		/// becomes the empty string. PAGE_WIDTH is also copied to PFS_PAGE_WIDTH2, and
		/// LEFT_NAV_WIDTH to PFS_LEFT_NAV_WIDTH2, 3 and 4. For example, LEFT_NAV_WIDTH = "200px"
		/// yields four ViewData entries that all hold "200px".
		/// </summary>
		private void SetControlData(Hashtable renderableControls)
		{
			foreach (string key in renderableControls.Keys)
			{
				object o = renderableControls[key];
				string str = ((o != null) && (o is string)) ? o as string : string.Empty;
				string newKey = "PFS_" + key;
				ViewData[newKey] = str;
				if (key == "PAGE_WIDTH")
				{
					ViewData[newKey + "2"] = str;

				}
				if (key == "LEFT_NAV_WIDTH")
				{
					ViewData[newKey + "2"] = str;
					ViewData[newKey + "3"] = str;
					ViewData[newKey + "4"] = str;
				}

			}
		}
		#endregion

		#region AddThemeSpecificIncludes

		/// <summary>
		/// The filter is passed by ref and handed on unchanged, so PortalCommon can replace the
		/// caller's filter instance.
		/// </summary>
		protected void AddThemeSpecificIncludes(string theme, ref PortalFrameworkHeadFilter filter)
		{
			_common.AddThemeSpecificIncludes(theme, ref filter, this.EnablePortalRender, enablePrimaryMenuControl, enableSecondaryMenuControl);
		}

		#endregion





		#region GetRenderablePortalControls

		/// <summary>
		/// Gates both the optional fragments and the render flag passed to RenderPortal. Setting it
		/// to false has effect only if done before Initialize.
		/// </summary>
		[PortalFrameworkBaseSharedProperty]
		public bool EnablePortalRender
		{
			get { return _enablePortalRender; }
			set { _enablePortalRender = value; }
		}

		/// <summary>
		/// Each enabled flag adds its fragment under a fixed key. Hashtable.Add throws on a
		/// duplicate key, so every key may be added at most once per call. This is why each key
		/// appears in exactly one branch.
		/// </summary>
		private Hashtable GetRenderablePortalControls()
		{
			Hashtable result = new Hashtable();

			if (EnablePortalRender)
			{
				if (enableLogoControl)
				{
					result.Add("LOGO", GetLogoControl());
				}

				if (enableLogoTextControl)
				{
					result.Add("LOGO_TEXT", GetLogoTextControl());
				}

				if (enableFooterControl)
				{
					result.Add("FOOTER_CONTROL", GetFooterControl());
				}

				if (enableApplicationAlertingControl)
				{
					result.Add("APPLICATION_ALERTING", GetApplicationAlertingControl());
				}

				// When alerting is off, the alerting fragment is replaced by
				// APPLICATION_ALERTING_SWITCH. That entry holds an inline style that collapses and
				// hides the area.
				if (!enableApplicationAlertingControl)
				{
					result.Add("APPLICATION_ALERTING_SWITCH", "style='visibility: collapse; display:none;'");
				}

				if (enableWelcomeTextControl)
				{
					result.Add("WELCOME_TEXT", GetWelcomeControl());
				}

				// The welcome date shares the welcome text flag, so both entries appear or neither
				// does.
				if (enableWelcomeTextControl)
				{
					result.Add("WELCOME_DATE", GetWelcomeDateControl());
				}

				if (enablePrimaryMenuControl)
				{
					result.Add("PRIMARY_MENU", GetPrimaryMenuControl());
				}

				if (enableSecondaryMenuControl)
				{
					result.Add("SECONDARY_MENU", GetSecondaryMenuControl());
				}

				if (enableLeftNavigationControl)
				{
					// These scripts are registered before _common.GetAddJavascriptControl is
					// called at the end of this method.
					AddJavascript(PortalWebResource.GetResourceUrl(PortalWebResource.GetThemeBaseUrl() + @"scripts/jQuery/jquery-fancytree.js"));
					AddJavascript(PortalWebResource.GetResourceUrl(PortalWebResource.GetThemeBaseUrl() + @"scripts/jQuery/jQueryLeftnav.js"));
					result.Add("LEFT_NAVIGATION", GetLeftNavigationControl());
					// The left navigation width is added only with the left navigation.
					// SetControlData later fans it out to four ViewData keys.
					result.Add("LEFT_NAV_WIDTH", _common.GetLeftNavWidthControl());

					// When AddLeftNavExpand returns false, HIDE_LEFT_NAV_EXPAND carries the class
					// name pfsHidden for the view to apply.
					if (!AddLeftNavExpand())
					{
						result.Add("HIDE_LEFT_NAV_EXPAND", "pfsHidden");
					}
				}

				if (enableLeftNavigationResizeControl)
				{
					result.Add("NAVIGATION_RESIZE", _common.GetEnableNavigationResizeControl());
				}



				if (EnablePortalRender)
				{
					// The keypress script is registered once when either menu is enabled.
					if (enablePrimaryMenuControl || enableSecondaryMenuControl)
					{
						AddJavascript(PortalWebResource.GetResourceUrl(PortalWebResource.GetThemeBaseUrl() + @"scripts/mmkeypress.js"));
						
					}
				}

				if (enablePageActionIconsControl)
				{
					result.Add("PAGE_ACTION_ICONS", GetPageActionIconsControl());
				}
				
				if (enableSearchControl)
				{
					result.Add("SEARCH", GetSearchControl());
				}

				if (enableBreadCrumbsControl)
				{
					result.Add("BREAD_CRUMBS", GetBreadCrumbsControl());
				}

				if (enableAboveLeftNavControl)
				{
					result.Add("ABOVE_LEFT_NAV", GetAboveLeftNavControl());
				}

				if (enableBelowLeftNavControl)
				{
					result.Add("BELOW_LEFT_NAV", GetBelowLeftNavControl());
				}

				if (enableFontResizing)
				{
					result.Add("FONT_RESIZING", GetFontSizeControl());
				}

				if (enablePageWidthControl)
				{
					result.Add("PAGE_WIDTH_ICON", GetPageWidthIconControl());
				}
				// This entry depends on PortalCommon's own no-script setting, not on a flag of
				// this class.
				if (_common.IsNoScriptEnabled())
				{
					result.Add("NOSCRIPT_LINKS", _common.GetNoScriptControl());
				}

			}

			// These four entries are added even when EnablePortalRender is false, so views can
			// rely on them always being present.
			result.Add("BANNER_CLASS", GetBannerClassControl());
			result.Add("PAGE_WIDTH", GetPageWidthStyleControl());
			result.Add("PAGE_BUTTON_BAR", GetPageButtonBar());
			result.Add("ADD_JAVASCRIPT", _common.GetAddJavascriptControl());
			return result;
		}

		[PortalFrameworkBaseSharedFunction]
		protected virtual string GetFontSizeControl()
		{
			return _common.GetFontSizeControl();
		}

		[PortalFrameworkBaseSharedFunction]
		protected virtual string GetAboveLeftNavControl()
		{
			return _common.GetAboveLeftNavControl();
		}

		[PortalFrameworkBaseSharedFunction]
		protected virtual string GetBelowLeftNavControl()
		{
			return _common.GetBelowLeftNavControl();
		}

		[PortalFrameworkBaseSharedFunction]
		protected virtual string GetWelcomeControl()
		{
			return _common.GetWelcomeControl();
		}

		[PortalFrameworkBaseSharedFunction]
		protected virtual string GetWelcomeDateControl()
		{
			return _common.GetWelcomeDateControl();
 		}

		[PortalFrameworkBaseSharedFunction]
		protected virtual string GetSearchControl()
		{
			return _common.GetSearchControl();
		}

		[PortalFrameworkBaseSharedFunction]
		protected virtual string GetPageActionIconsControl()
		{
			return _common.GetPageActionIconsControl();
		}

		[PortalFrameworkBaseSharedFunction]
		protected virtual string GetPageWidthIconControl()
		{
			return _common.GetPageWidthIconControl(enablePageWidthControl);
		}

		[PortalFrameworkBaseSharedFunction]
		protected virtual string GetLogoTextControl()
		{
			return _common.GetLogoTextControl();
		}

		[PortalFrameworkBaseSharedFunction]
		protected virtual string GetFooterControl()
		{
			return _common.GetFooterControl();
		}

		[PortalFrameworkBaseSharedFunction]
		protected virtual string GetApplicationAlertingControl()
		{
			return _common.GetApplicationAlertingControl();
		}

		[PortalFrameworkBaseSharedFunction]
		protected virtual string GetBannerClassControl()
		{
			return _common.GetBannerClassControl();
		}

		[PortalFrameworkBaseSharedFunction]
		protected virtual string GetGeneratedStylesControl()
		{
			return _common.GetGeneratedStylesControl();
		}

		[PortalFrameworkBaseSharedFunction]
		protected virtual string GetPageWidthStyleControl()
		{
			// PAGE_WIDTH is requested whatever enablePageWidthControl is, so the flag is passed on
			// for PortalCommon to decide the style.
			return _common.GetPageWidthStyleControl(enablePageWidthControl);
		}

		[PortalFrameworkBaseSharedFunction]
		protected void AddBreadCrumb(string displayText, string navigationUrl)
		{
			_common.AddBreadCrumb(displayText, navigationUrl);

		}

		[PortalFrameworkBaseSharedProperty]
		protected TabView GetTabView
		{
			get
			{
				return _common.GetTabView;
			}
		}

		[PortalFrameworkBaseSharedFunction]
		protected string GetBreadCrumbsControl()
		{
			return _common.GetBreadCrumbsControl();
		}

		[PortalFrameworkBaseSharedFunction]
		protected virtual ArrayList GetBreadCrumbsList()
		{
			return _common.GetBreadCrumbsList();
		}

		[PortalFrameworkBaseSharedFunction]
		protected virtual void SetBreadCrumbsList()
		{
			_common.SetBreadCrumbsList();
		}


		[PortalFrameworkBaseSharedFunction]
		protected virtual string GetPageButtonBar()
		{
			return _common.GetPageButtonBar();
		}

		[PortalFrameworkBaseSharedFunction]
		protected void ClearBreadCrumbs()
		{
			_common.ClearBreadCrumbs();
		}

		[PortalFrameworkBaseSharedFunction]
		protected virtual string GetUsersRoles()
		{
			return _common.GetUsersRoles();
		}




		#endregion

		#endregion

		#region Getters

		[PortalFrameworkBaseSharedFunction]
		protected virtual string GetPrimaryMenuControl()
		{
			return _common.GetPrimaryMenuControl();
		}

		[PortalFrameworkBaseSharedFunction]
		protected string GetSecondaryMenuControl()
		{
			return _common.GetSecondaryMenuControl();
		}

		[PortalFrameworkBaseSharedFunction]
		protected string GetLeftNavigationControl()
		{
			return _common.GetLeftNavigationControl();
		}

		[PortalFrameworkBaseSharedFunction]
		protected virtual string GetSiteMapControl(MenuController controller, ArrayList list)
		{
			return _common.GetSiteMapControl(controller, list);
		}

		[PortalFrameworkBaseSharedFunction]
		protected string GetSiteMapControl()
		{
			return _common.GetSiteMapControl();
		}

		[PortalFrameworkBaseSharedFunction]
		protected virtual string GetSiteMapControlDivLayout(MenuController controller, ArrayList list)
		{
			return _common.GetSiteMapControlDivLayout(controller, list);
		}

		[PortalFrameworkBaseSharedFunction]
		protected string GetSiteMapControlDivLayout()
		{
			return _common.GetSiteMapControlDivLayout();
		}

		[PortalFrameworkBaseSharedFunction]
		protected string GetSiteMapControl(XmlDocument xdoc)
		{
			return _common.GetSiteMapControl(xdoc);
		}

		[PortalFrameworkBaseSharedFunction]
		protected virtual string GetLogoControl()
		{
			return _common.GetLogoControl();
		}

		/// <summary>
		/// Needs only an HttpContextBase, not a controller. It removes application-state entries
		/// whose keys start with PFS.XmlDocument_ or PFS.GetPortalDefinitionToBeMergedFromPACache_.
		/// For example, "PFS.XmlDocument_main" is removed and "PFS.Other" is kept. AllKeys returns
		/// an array, so removing entries inside the loop does not disturb the enumeration.
		/// </summary>
		[PortalFrameworkBaseSharedFunction]
		public static void ClearInternalPortalCache(HttpContextBase page)
		{
			// Using Enumeration, remove any address space variable that has XmlDocument_ in its name
			foreach (string cachekey in page.Application.AllKeys)
			{
				if ((cachekey.StartsWith(@"PFS.XmlDocument_")) || (cachekey.StartsWith(@"PFS.GetPortalDefinitionToBeMergedFromPACache_")))
				{
					page.Application[cachekey] = null;
					page.Application.Remove(cachekey);
				}
			}
		}

		#endregion

		#region Portal Definition Content

		[PortalFrameworkBaseSharedFunction]
		protected virtual MenuController GetMenuController()
		{
			return _common.GetMenuController();
		}


		[PortalFrameworkBaseSharedFunction]
		protected XmlDocument GetPortalDefinitionDocument()
		{
			return _common.GetPortalDefinitionDocument();
		}

		/// <summary>
		/// Static pass-through to PortalCommon's static method. The document, the hit flag and the
		/// key come back through the out parameters.
		/// </summary>
		[PortalFrameworkBaseSharedFunction]
		public static void CachedCallTo_GetPortalDefinitionDocument(HttpContext page, out XmlDocument xdoc, out bool cacheHit, out string key, string fn)
		{
			PortalCommon.CachedCallTo_GetPortalDefinitionDocument(page, out xdoc, out cacheHit, out key, fn);
			
		}

		[PortalFrameworkBaseSharedFunction]
		protected void CachedCallTo_GetPortalDefinitionToBeMergedFromPACache(out XmlDocument xdoc, out bool cacheHit, out string key)
		{
			_common.CachedCallTo_GetPortalDefinitionToBeMergedFromPACache(out xdoc, out cacheHit, out key);
		}

		[PortalFrameworkBaseSharedFunction]
		protected virtual XmlDocument GetPortalDefinitionToBeMergedFromPACache()
		{
			return _common.GetPortalDefinitionToBeMergedFromPACache();
		}

		/// <summary>
		/// Installed in Initialize as PortalCommon's merge callback. The base returns null, and
		/// derived controllers override it to return a document.
		/// </summary>
		[PortalFrameworkBaseSharedFunction]
		protected virtual XmlDocument GetPortalDefinitionToBeMergedFromPortalApplication()
		{
			return null;
		}

		#endregion

		#region Javascript Helpers

		[PortalFrameworkBaseSharedFunction]
		protected virtual bool DisableTabContext()
		{
			return _common.DisableTabContext();
			
		}

		[PortalFrameworkBaseSharedFunction]
		protected void AddStyleSheetReference(string stylesheet)
		{
			_common.AddStyleSheetReference(stylesheet);
		}

		[PortalFrameworkBaseSharedFunction]
		protected void AddJavascript(string javascript)
		{
			_common.AddJavascript(javascript);
		}

		[PortalFrameworkBaseSharedFunction]
		protected void AddJavascriptDynamic(string script)
		{
			_common.AddJavascriptDynamic(script);
		}

		[PortalFrameworkBaseSharedFunction]
		protected void AddJavascriptTop(string javascript)
		{
			_common.AddJavascriptTop(javascript);
		}

		[PortalFrameworkBaseSharedFunction]
		protected MenuItem GetMenuItemFromUrl(string url)
		{
			return _common.GetMenuItemFromUrl(url);
		}

		[PortalFrameworkBaseSharedFunction]
		protected bool AddLeftNavExpand()
		{
			return _common.AddLeftNavExpand();
		}

		/// <summary>
		/// Mirrors PortalCommon.LeftNavDisplayBehavior so derived controllers get a protected enum
		/// of their own.
		/// </summary>
		protected enum LeftNavDisplayBehavior
		{
			Show,
			Hide,
			Auto
		}

		/// <summary>
		/// Maps PortalCommon's value member by member. Any value other than Auto, Hide or Show
		/// falls through to an exception with an empty message.
		/// </summary>
		[PortalFrameworkBaseSharedFunction]
		protected LeftNavDisplayBehavior GetLeftNavDisplayBehavior()
		{
			switch (_common.GetLeftNavDisplayBehavior())
			{
				case PortalCommon.LeftNavDisplayBehavior.Auto:
					return LeftNavDisplayBehavior.Auto;
				case PortalCommon.LeftNavDisplayBehavior.Hide:
					return LeftNavDisplayBehavior.Hide;
				case PortalCommon.LeftNavDisplayBehavior.Show:
					return LeftNavDisplayBehavior.Show;
			}
			throw new Exception("");
		}

		[PortalFrameworkBaseSharedFunction]
		protected string GetThemeBaseUrl()
		{
			return _common.GetThemeBaseUrl();
		}

		#endregion
	}
}
