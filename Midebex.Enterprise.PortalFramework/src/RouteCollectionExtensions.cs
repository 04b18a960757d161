using RouteDebugger;
using System.Web.Mvc;
using System.Web.Routing;

/// <summary>
/// Helpers that register every route as a NamedRoute under the same name, so routes can later be
/// looked up by name as well as matched by URL.
/// </summary>
public static class RouteCollectionExtensions
{
  
    /// <summary>
  /// Extension method for RouteCollection that allows developer to ignore route for particular url
  /// </summary>
  /// <param name="routes"></param>
  /// <param name="url"></param>
  public static void IgnoreRoute(this RouteCollection routes, string url)
  {
    //ignore route
    IgnoreRoute(routes, string.Empty, url, null);
  }

  /// <summary>
  /// Extension method for RouteCollection that allows developer to ignore a route with a particular name for particular url
  /// </summary>
  /// <param name="routes"></param>
  /// <param name="name"></param>
  /// <param name="url"></param>
  public static void IgnoreRoute(this RouteCollection routes, string name, string url)
  {
    //ignore route
    IgnoreRoute(routes, name, url, null);
  }

  /// <summary>
  /// Extension method for RouteCollection that allows developer to ignore a route with a particular name and constraint for particular url
  /// </summary>
  /// <param name="routes"></param>
  /// <param name="name"></param>
  /// <param name="url"></param>
  /// <param name="constraints"></param>
  public static void IgnoreRoute(this RouteCollection routes, string name, string url, object constraints)
  {
    //ignore route
    NamedRoute route = new NamedRoute(name, url, new StopRoutingHandler());
    //assign route constraint
    route.Constraints = new RouteValueDictionary(constraints);
    //add ignored route to route collection
    routes.Add(name, route);
  }

  /// <summary>
  /// Extension method for RouteCollection that allows developer to map a route with particular name, url, default value, and constraint.
  /// </summary>
  /// <param name="routes"></param>
  /// <param name="name"></param>
  /// <param name="url"></param>
  public static void MapRoute(this RouteCollection routes, string name, string url)
  {
    //add route with null for default, and null for constraints
    MapRoute(routes, name, url, null, null);
  }

  /// <summary>
  /// Extension method for RouteCollection that allows developer to map a route with particular name, url, default value, and constraint.
  /// </summary>
  /// <param name="routes"></param>
  /// <param name="name"></param>
  /// <param name="url"></param>
  /// <param name="defaults"></param>
  public static void MapRoute(this RouteCollection routes, string name, string url, object defaults)
  {
    //add route with null for constraints
    MapRoute(routes, name, url, defaults, null);
  }

  /// <summary>
  /// Extension method for RouteCollection that allows developer to map a route with particular name, url, default value, and constraint.
  /// </summary>
  /// <param name="routes"></param>
  /// <param name="name"></param>
  /// <param name="url"></param>
  /// <param name="defaults"></param>
  /// <param name="constraints"></param>
  public static void MapRoute(this RouteCollection routes, string name, string url, object defaults, object constraints)
  {
    //map route
    NamedRoute route = new NamedRoute(name, url, new MvcRouteHandler());
    //assign default route values
    route.Defaults = new RouteValueDictionary(defaults);
    //assign route constraint
    route.Constraints = new RouteValueDictionary(constraints);
    //add route to route collection
    routes.Add(name, route);
  }
}
