/*
 * Extends the routing Route with a name fixed at construction, so code holding a matched route can
 * tell which route it is. Each constructor stores the name and passes the other arguments
 * unchanged to the matching Route constructor.
 */
namespace RouteDebugger
{
  using System.Web.Routing;

  // http://stackoverflow.com/questions/1092670/getting-route-name-from-current-request-ihttphandler
  // http://stackoverflow.com/questions/495296/asp-net-mvc-getting-current-route-name

  public class NamedRoute : Route
  {
    private string _name;

    public NamedRoute(string name, string url, IRouteHandler routeHandler)
      : base(url, routeHandler)
    {
      _name = name;
    }
    public NamedRoute(string name, string url, RouteValueDictionary defaults, RouteValueDictionary constraints, IRouteHandler routeHandler)
      : base(url, defaults, constraints, routeHandler)
    {
      _name = name;
    }
    public NamedRoute(string name, string url, RouteValueDictionary defaults, RouteValueDictionary constraints, RouteValueDictionary dataTokens, IRouteHandler routeHandler)
      : base(url, defaults, constraints, dataTokens, routeHandler)
    {
      _name = name;
    }

    /// <summary>
    /// Read-only with no setter, so the name comes only from a constructor and is null if null was
    /// passed.
    /// </summary>
    public string Name
    {
      get { return _name; }
    }
  }
}
