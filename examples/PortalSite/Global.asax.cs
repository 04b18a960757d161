namespace PortalSite
{
    using System;
    using System.Web;
    using System.Web.Configuration;
    using System.Web.Routing;
    using Midebex.Enterprise.Portal.MVC.Utilities.Haack;
    using RouteDebugger;

    /// <summary>
    /// The host's part: the routes, through the portal's RouteCollectionExtensions (NamedRoute), with the
    /// route debugger page at debug/routes; and the browser capabilities that make Mono apply the control
    /// adapters of App_Browsers.
    /// </summary>
    public class Global : HttpApplication
    {
        protected void Application_Start(object sender, EventArgs e)
        {
            RouteCollection routes = RouteTable.Routes;
            routes.IgnoreRoute("Resources", "{resource}.axd/{*pathInfo}");
            routes.Add("RouteDebugger", new NamedRoute("RouteDebugger", "debug/routes", new DebugRouteHandler()));
            routes.MapRoute("Default", "{controller}/{action}/{id}", new { controller = "Portal", action = "Index", id = "" });
        }

        protected void Application_BeginRequest(object sender, EventArgs e)
        {
            Request.Browser = (HttpBrowserCapabilities)HttpCapabilitiesBase.GetConfigCapabilities(null, Request);
        }
    }
}
