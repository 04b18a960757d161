/*
 * Copies the pfsNavState query-string values and the raw URL of an HttpRequest into a plain
 * object. The constructor sets empty defaults, which Init then overwrites.
 */
using System.Web;

namespace Midebex.Enterprise.PortalFramework
{
	/// <summary>
	/// Summary description for PFSHttpRequestWrapper.
	/// </summary>
	public class PFSHttpRequestWrapper
	{
		public string[] pfsNavStateQueryCollection;
		public string rawUrl;

		public PFSHttpRequestWrapper() 
		{
			this.pfsNavStateQueryCollection = new string[] {};
			this.rawUrl = "";
		}

		public static PFSHttpRequestWrapper Init(HttpRequest request)
		{
			PFSHttpRequestWrapper httpRequestWrapper = new PFSHttpRequestWrapper();
			// GetValues returns null when pfsNavState is absent, which replaces the empty-array
			// default.
			httpRequestWrapper.pfsNavStateQueryCollection = request.QueryString.GetValues("pfsNavState");
			httpRequestWrapper.rawUrl = request.RawUrl;

			return httpRequestWrapper;
		}

	}
}
