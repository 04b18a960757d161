namespace Midebex.Enterprise.Web.Security
{
    using System;
    using System.Collections.Specialized;
    using System.Web;
    using Midebex.Enterprise.ExceptionManagement;

	public class CrossSiteScriptingModule:IHttpModule
	{
		private const string PATTERN_FOUND_MSG = "A suspicious pattern was found in the request.  Please retry.";
        private const string LOG_MESSAGE = "CrossSite Scripting malicious patterns found in request.\n";
        private const int HTTP_STATUS_CODE = 400;
        private const string HTTP_MESSAGE = "The request could not be understood by the server due to malformed syntax.";

		private CssConfigData _cssData;
		
		/// <summary>
		/// Constructor reads config settings for the Css module
		/// </summary>
		public CrossSiteScriptingModule()
		{
			// A missing section throws here, when the application creates the module, not on the
			// first request.
			_cssData = CssConfigData.getConfig();
		}


		/// <summary>
		/// Required method for IHttpModule
		/// </summary>
		public void Dispose()	
		{
		}
		

		/// <summary>
		/// IHttpModule interface method.  Begins processing requests
		/// </summary>
		/// <param name="application"></param>
		public void Init(HttpApplication application)	
		{
			// The enabled flag is read only at Init, so changing it needs the application to
			// restart.
			if (_cssData.IsEnabled)
			{
				//Add the event handler to the BeginRequest event
				application.BeginRequest +=  new EventHandler(this.scanRequest);
				// Scanning runs twice per request, at BeginRequest and again before the handler
				// executes.
				application.PreRequestHandlerExecute +=  new EventHandler(this.scanRequest);
			}
		}


		/// <summary>
		/// Checks the request for Cross Site Scripting before executing the handler
		/// </summary>
		/// <param name="source"></param>
		/// <param name="args"></param>
		public void scanRequest(Object source, EventArgs args)
		{
			HttpApplication app = (HttpApplication) source;
			// Each scan rereads the pattern file and rebuilds the static regex.
			CSScriptUtil css = new CSScriptUtil(_cssData.PatternFile);

			// If suspicious patterns found in the request
			if (css.isSuspiciousPatternsFound(app.Context.Request))
			{
                // Logging is enabled in the Web.Config
                if (_cssData.LoggingEnabled == true)
                {
                    // Create a NameValuecollection
                    NameValueCollection columnNames = new NameValueCollection();
                    // These names become extra columns of the published log entry.
                    columnNames.Add("Assembly", GetType().Namespace);
                    columnNames.Add("Method", "scanRequest"); 
                    columnNames.Add("UserHostAddress", app.Request.UserHostAddress);
                    columnNames.Add("AbsoluteUri", app.Request.Url.AbsoluteUri);

                    // Publish it
                    Exception ex = new Exception(LOG_MESSAGE);
                    ExceptionManager.Publish(ex, columnNames);
                }

				// Give feedback to the user
                HttpResponse response = app.Context.Response;
                response.ClearContent();
                response.StatusCode = HTTP_STATUS_CODE;
                response.StatusDescription = HTTP_MESSAGE;
                // Redirect replaces the 400 status set above with a redirect status, and by
                // default ends the response with a ThreadAbortException.
                response.Redirect(_cssData.RedirectHelpURL);

                app.CompleteRequest();
                app.Dispose();
			}
		} 
	}    
}
