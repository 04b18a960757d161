namespace Midebex.Enterprise.Portal.MVC.Utilities.MvcFakes
{
    using System.Collections.Specialized;
    using System.Security.Principal;
    using System.Web;
    using System.Web.Mvc;
    using System.Web.Routing;
    using System.Web.SessionState;
    /// <summary>
    /// A "fake" ControllerContext for ASP.Net MVC that fronts an instance of FakeHttpContext.  Use it to effectively
    /// mock a request and feed it into a controller for unit testing purposes.
    /// </summary>
    public class FakeControllerContext : ControllerContext
    {
        /// <summary>
        /// All overloads chain to the full constructor. The request is always a GET and the route
        /// data is a new, empty RouteData unless route data is supplied.
        /// </summary>
        public FakeControllerContext(ControllerBase controller)
            : this(controller, string.Empty, null, null, null, null, null, null)
        { }

        public FakeControllerContext(ControllerBase controller, RouteData routeData)
            : this(controller, string.Empty, null, null, null, null, null, null)
        { RouteData = routeData; }

        /// <summary>
        /// With no user name, the identity has a null name, so IsAuthenticated is false and
        /// IsInRole returns false for every role.
        /// </summary>
        public FakeControllerContext(ControllerBase controller, HttpCookieCollection cookies)
            : this(controller, string.Empty, null, null, null, null, cookies, null)
        { }

        public FakeControllerContext(ControllerBase controller, SessionStateItemCollection sessionItems) : this(
          controller, string.Empty, null, null, null, null, null, sessionItems)
        { }

        // Call this constructor if you want to set FormParams without an IPrincipal object
        public FakeControllerContext(ControllerBase controller, NameValueCollection formParams) : this(
          controller, string.Empty, null, null, formParams, null, null, null)
        { }

        // Call this constructor if you want to set FormParams and QueryStrings
        // without an IPrincipal object
        public FakeControllerContext(ControllerBase controller, NameValueCollection formParams,
          NameValueCollection queryStringParams) : this(
          controller, string.Empty, null, null, formParams, queryStringParams, null, null)
        { }

        // Call this constructor if you have an Authorized user, but you don't care
        // what his roles are.
        public FakeControllerContext(ControllerBase controller, string userName) : this(
          controller, string.Empty, userName, null, null, null, null, null)
        { }

        // Call this constructor if you have an Authorized user and you care about
        // what his roles are.
        public FakeControllerContext(ControllerBase controller, string userName,
          string[] roles) : this(controller, string.Empty, userName, roles, null, null, null, null)
        { }

        /// <summary>
        /// relativeUrl, the forms and query strings, the cookies and the session items are all
        /// passed into FakeHttpContext. userName and roles go into the fake principal.
        /// </summary>
        public FakeControllerContext(ControllerBase controller, string relativeUrl,
          string userName, string[] roles, NameValueCollection formParams,
          NameValueCollection queryStringParams, HttpCookieCollection cookies, SessionStateItemCollection sessionItems) 
            : base(
                new FakeHttpContext(relativeUrl, "GET", new FakePrincipal(new FakeIdentity(userName), roles), formParams, queryStringParams, cookies, sessionItems),
                new RouteData(), controller)
        { }

    }
}
