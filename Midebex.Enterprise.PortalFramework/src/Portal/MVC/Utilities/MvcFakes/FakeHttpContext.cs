/*
 * The constructor builds the request and session from its arguments, and the response and item
 * table start empty. Each getter hands back the same instance on every call, so values that code
 * under test writes, such as session or item entries, remain readable by the test afterwards. Only
 * User can be replaced after construction.
 */
namespace Midebex.Enterprise.Portal.MVC.Utilities.MvcFakes
{
    using System.Collections;
    using System.Collections.Specialized;
    using System.Security.Principal;
    using System.Web;
    using System.Web.SessionState;

    /// <summary>
    /// A "fake" HttpContextBase for ASP.Net MVC unit tests: the request, response, session and user
    /// that FakeControllerContext hands in. Collections left null start empty.
    /// </summary>
    public class FakeHttpContext : HttpContextBase
    {
        private readonly FakeHttpRequest _request;
        private readonly FakeHttpResponse _response = new FakeHttpResponse();
        private readonly FakeHttpSessionState _session;
        private readonly Hashtable _items = new Hashtable();
        private IPrincipal _principal;

        public FakeHttpContext(string relativeUrl, string method, IPrincipal principal, NameValueCollection formParams,
          NameValueCollection queryStringParams, HttpCookieCollection cookies, SessionStateItemCollection sessionItems)
        {
            _request = new FakeHttpRequest(relativeUrl, method, formParams, queryStringParams, cookies);
            // Null session items give an empty collection, so Session is never null.
            _session = new FakeHttpSessionState(sessionItems ?? new SessionStateItemCollection());
            _principal = principal;
        }

        public override HttpRequestBase Request
        {
            get { return _request; }
        }

        public override HttpResponseBase Response
        {
            get { return _response; }
        }

        public override HttpSessionStateBase Session
        {
            get { return _session; }
        }

        public override IDictionary Items
        {
            get { return _items; }
        }

        public override IPrincipal User
        {
            get { return _principal; }
            // Lets a test, or the code under test, swap the principal after construction.
            set { _principal = value; }
        }
    }
}
