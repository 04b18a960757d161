namespace Midebex.Enterprise.Portal.MVC.Utilities.MvcFakes
{
    using System.Collections.Specialized;
    using System.Web;

    /// <summary>
    /// Provides an HttpRequestBase fake for use in unit tests of ASP.Net MVC applications: the
    /// relative url, method, form, query string and cookies of FakeHttpContext.
    /// </summary>
    public class FakeHttpRequest : HttpRequestBase
    {
        private readonly string _relativeUrl;
        private readonly string _method;
        private readonly NameValueCollection _formParams;
        private readonly NameValueCollection _queryStringParams;
        private readonly HttpCookieCollection _cookies;

        public FakeHttpRequest(string relativeUrl, string method, NameValueCollection formParams,
          NameValueCollection queryStringParams, HttpCookieCollection cookies)
        {
            _relativeUrl = relativeUrl;
            _method = method;
            _formParams = formParams ?? new NameValueCollection();
            _queryStringParams = queryStringParams ?? new NameValueCollection();
            _cookies = cookies ?? new HttpCookieCollection();
        }

        public override string AppRelativeCurrentExecutionFilePath
        {
            get { return _relativeUrl; }
        }

        public override string PathInfo
        {
            get { return string.Empty; }
        }

        public override string HttpMethod
        {
            get { return _method; }
        }

        public override NameValueCollection Form
        {
            get { return _formParams; }
        }

        public override NameValueCollection QueryString
        {
            get { return _queryStringParams; }
        }

        public override HttpCookieCollection Cookies
        {
            get { return _cookies; }
        }

        /// <summary>
        /// The action invoker asks for request validation; the fake's values are the test's own.
        /// </summary>
        public override void ValidateInput()
        {
        }
    }
}
