/*
 * Builds one HTML page per request. It first walks the route table under its read lock, tests each
 * route against the current request and collects one table row per route. It then writes the route
 * data and data tokens from RequestContext above those rows. Each key, value, url and default
 * shown on the page is HTML-encoded.
 */
using System.Text;
using System.Web;
using System.Web.Routing;

namespace Midebex.Enterprise.Portal.MVC.Utilities.Haack
{
    /// <summary>
    /// The route debugger page: the route data of the current request and, for every route in the
    /// table, whether it matches the request.
    /// </summary>
    public class DebugHttpHandler : IHttpHandler
    {
        /// <summary>
        /// Must be set before ProcessRequest runs, because its RouteData supplies the matched
        /// route, the values and the data tokens.
        /// </summary>
        public RequestContext RequestContext { get; set; }

        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
            HttpContextBase httpContext = new HttpContextWrapper(context);
            StringBuilder rows = new StringBuilder();
            // The read lock keeps the route collection from changing while it is enumerated.
            using (RouteTable.Routes.GetReadLock())
            {
                foreach (RouteBase routeBase in RouteTable.Routes)
                {
                    // A route counts as matching when it returns route data for this request, and
                    // as not matching when it returns null.
                    bool matches = routeBase.GetRouteData(httpContext) != null;
                    // Only a Route has a Url and Defaults, so any other RouteBase is shown by its
                    // type name with empty defaults.
                    Route route = routeBase as Route;
                    rows.AppendFormat("<tr><td>{0}</td><td>{1}</td><td>{2}</td></tr>",
                        matches,
                        HttpUtility.HtmlEncode(route != null ? route.Url : routeBase.GetType().Name),
                        HttpUtility.HtmlEncode(route != null ? DictionaryText(route.Defaults) : string.Empty));
                }
            }

            RouteData routeData = RequestContext.RouteData;
            // When the matched route is not a Route, the url shows as "n/a".
            Route matched = routeData.Route as Route;
            context.Response.Write(string.Format(
                "<html><head><title>Route Tester</title></head><body><h1>Route Tester</h1>" +
                "<p><strong>Route url:</strong> {0}</p><h2>Route Data</h2><table><tr><th>Key</th><th>Value</th></tr>{1}</table>" +
                "<h2>Data Tokens</h2><table><tr><th>Key</th><th>Value</th></tr>{2}</table>" +
                "<h2>All Routes</h2><table><tr><th>Matches Current Request</th><th>Url</th><th>Defaults</th></tr>{3}</table></body></html>",
                HttpUtility.HtmlEncode(matched != null ? matched.Url : "n/a"),
                DictionaryRows(routeData.Values), DictionaryRows(routeData.DataTokens), rows));
        }

        private static string DictionaryRows(RouteValueDictionary values)
        {
            StringBuilder rows = new StringBuilder();
            foreach (var pair in values)
            {
                // A null value is shown as "(null)" rather than as an empty cell.
                rows.AppendFormat("<tr><td>{0}</td><td>{1}</td></tr>", HttpUtility.HtmlEncode(pair.Key), HttpUtility.HtmlEncode(pair.Value == null ? "(null)" : pair.Value.ToString()));
            }
            return rows.ToString();
        }

        private static string DictionaryText(RouteValueDictionary values)
        {
            StringBuilder text = new StringBuilder();
            if (values != null)
            {
                foreach (var pair in values)
                {
                    // For example, defaults {controller = Home, action = Index} first give
                    // "controller = Home, action = Index, ", and the trim then removes the
                    // trailing separator. A null dictionary gives an empty string.
                    text.AppendFormat("{0} = {1}, ", pair.Key, pair.Value);
                }
            }
            return text.ToString().TrimEnd(',', ' ');
        }
    }
}
