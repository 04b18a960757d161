/*
 * Sends every request in a RouteCollection to DebugRouteHandler, which wraps the RequestContext in
 * a DebugHttpHandler. RewriteRoutesForTesting swaps the handler on each Route and appends the
 * shared catch-all DebugRoute once, so URLs that no route matches also reach the debug handler.
 */
using System.Web;
using System.Web.Routing;
using System.Web.UI;

namespace Midebex.Enterprise.Portal.MVC.Utilities.Haack
{
    // Listing 11.7
    //http://www.asp.net/(X(1)S(0fzvmgml4yzubmjzt3ny22na))/mvc/tutorials/advanced-aspnet-mvc-routing
    public class DebugRoute : Route
    {
        /// <summary>
        /// Shared instance; RewriteRoutesForTesting compares routes against it by reference.
        /// </summary>
        private static DebugRoute singleton = new DebugRoute();
        public static DebugRoute Singleton { get { return singleton; } }

        /// <summary>
        /// Private, so Singleton is the only instance; "{*catchall}" matches any path, and being
        /// appended last it only gets URLs that no earlier route matches.
        /// </summary>
        private DebugRoute()
            : base("{*catchall}", new DebugRouteHandler())
        { }
    }

    public class DebugRouteHandler : IRouteHandler
    {
        public IHttpHandler GetHttpHandler(RequestContext requestContext)
        {
            return new DebugHttpHandler { RequestContext = requestContext };
        }
    }

    public static class RouteDebugger
    {
        public static void RewriteRoutesForTesting(RouteCollection routes)
        {
            using (routes.GetReadLock())
            {
                bool appendWildcardRoute = true;

                foreach (RouteBase routeBase in routes)
                {
                    // Only Route instances carry a RouteHandler; other RouteBase types keep their
                    // behaviour.
                    Route route = routeBase as Route;

                    if (route != null)
                    {
                        route.RouteHandler = new DebugRouteHandler();
                    }

                    // Finding the singleton means an earlier call already appended it, so it is
                    // not added twice.
                    if(routeBase==DebugRoute.Singleton)
                    {
                        appendWildcardRoute = false;
                    }
                }
                if(appendWildcardRoute)
                {
                    routes.Add(DebugRoute.Singleton);
                }
            }

        }
    }
}
