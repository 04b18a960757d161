/*
 * HTTP handler that answers a request such as ConsolidatedWebResource.axd?a.js+b.js by writing the
 * contents of each listed file, in order, to the response. The query goes to a
 * ConsolidatedClientScriptManager bound to the current context, either a new one or a clone of
 * PreferredConsolidatedClientScriptManager, and its ReadScriptContents does the splitting and
 * reading. The content type comes from a static extension table, and public caching is set only
 * when some bytes were written.
 */
using System;
using System.Web;
using System.IO;
using System.Collections;

namespace Midebex.Enterprise.PortalFramework
{
	public class ConsolidatedWebResource : IHttpHandler
	{
		#region Static Data Tables
		/// <summary>
		/// Shared by all instances; maps extension names to content types and is filled by the
		/// constructor.
		/// </summary>
		private static System.Collections.Hashtable ContentTypeMapping = new System.Collections.Hashtable();
		#endregion Static Data Tables

		/// <summary>
		/// Adds the css and js entries only when missing, so constructing many handlers still
		/// leaves one entry of each.
		/// </summary>
		public ConsolidatedWebResource()
		{
			if (!ContentTypeMapping.Contains(ScriptType.css.ToString()))
				ContentTypeMapping.Add(ScriptType.css.ToString(), "text/css");

			if (!ContentTypeMapping.Contains(ScriptType.js.ToString()))
				ContentTypeMapping.Add(ScriptType.js.ToString(), "text/javascript");
		}

		#region Overridable Matters to make more usable.
		private ConsolidatedClientScriptManager _preferredConsolidatedClientScriptManager;
		/// <summary>
		/// When set, each request uses a clone of this manager for that request's context instead
		/// of a plain one.
		/// </summary>
		public ConsolidatedClientScriptManager PreferredConsolidatedClientScriptManager
		{
			get {return _preferredConsolidatedClientScriptManager;}
			set {_preferredConsolidatedClientScriptManager = value;}
		}

		public static string ResourceBaseUrl {get {return ConsolidationSettings.ConsolidatedWebResourceBaseUrl;}}
		#endregion Overridable Matters to make more usable.

		#region IHttpHandler Skeleton Code
		/// <summary>
		/// Returns false, so ASP.NET does not reuse one handler instance across requests.
		/// </summary>
		public bool IsReusable
		{
			get {return false;}
		}

		public void ProcessRequest(HttpContext context)
		{
			string requestQuery = context.Request.Url.Query;
			// A request with no query gets the usage page instead of file content.
			if (requestQuery.Length <= 0)
			{
				Usage(context);
				return;
			}

			// Url.Query includes the leading '?', which is removed here.
			if (requestQuery.StartsWith("?")) requestQuery = requestQuery.Substring(1);

			// The extension of the whole request URI, as FileUtils reports it, is lower-cased and
			// looked up; an extension that is not in the table leaves the response content type
			// unchanged.
			string contentTypeKey = (new FileUtils()).GetExtension(
				context.Request.Url.AbsoluteUri).ToLower();

			//The consumer could have always set the content type as indicated by the consumer's preferences.
			if (ContentTypeMapping.Contains(contentTypeKey))
				context.Response.ContentType = ContentTypeMapping[contentTypeKey].ToString();

			//Write Client Script Resources
			ConsolidatedClientScriptManager csMgr = (PreferredConsolidatedClientScriptManager == null) 
				? new ConsolidatedClientScriptManager(context)
				: PreferredConsolidatedClientScriptManager.Clone(context);

			bool missingResource;
			int bytesWritten = csMgr.ReadScriptContents(requestQuery, context.Response.OutputStream, out missingResource);
			
			// If every listed file was missing, nothing is counted and no cache headers are set.
			// Otherwise the response is cached publicly until now plus
			// ConsolidationSettings.ResourceExpiryPeriod.
			if (bytesWritten > 0)
			{
				context.Response.Cache.SetCacheability (HttpCacheability.Public);
				context.Response.Cache.SetExpires (DateTime.Now.Add (ConsolidationSettings.ResourceExpiryPeriod));
			}
		}
		#endregion IHttpHandler Skeleton Code

		#region Utility Method
		/// <summary>
		/// Writes example handler links as HTML to the response output.
		/// </summary>
		private static void Usage(HttpContext context)
		{
			TextWriter writer = context.Response.Output;
			writer.WriteLine("<div style='font-family:Tahoma;font-size:12px;padding-left:10px;color:Maroon'> <br />");
			writer.WriteLine("Examples: <br/> <br/>");
			writer.WriteLine("<a href='ConsolidatedWebResource.axd?Scripts/Common.js+Scripts/Special1.js+Scripts/Special2.js'>ConsolidatedWebResource.axd?Scripts/Common.js+Scripts/Special1.js+Scripts/Special2.js </a><br/>");
			writer.WriteLine("<a href='ConsolidatedWebResource.axd?Styles/StyleSheet1.css+Styles/StyleSheet2.css'>ConsolidatedWebResource.axd?Styles/StyleSheet1.css+Styles/StyleSheet2.css </a><br/>");
			writer.WriteLine("<a href='ConsolidatedWebResource.axd?Scripts/SessionState.js+Scripts/Common.js'>ConsolidatedWebResource.axd?Scripts/SessionState.js+Scripts/Common.js </a><br/>");
			writer.WriteLine("<br /><br />");
			writer.WriteLine("Mixing and matching script types also works, albeit with a performance penalty: <br/><br/>");
			writer.WriteLine("<a href='ConsolidatedWebResource.axd?Styles/StyleSheet1.css+Styles/StyleSheet2.css+Scripts/SessionState.js+Scripts/Common.js'>ConsolidatedWebResource.axd?Styles/StyleSheet1.css+Styles/StyleSheet2.css+Scripts/SessionState.js+Scripts/Common.js </a><br/>");
			writer.WriteLine(" <br/>");
			writer.WriteLine("</div");
		}
		#endregion Utility Method

	}
}
