using System;

namespace Midebex.Enterprise.Portal.Utilities
{
	/// <summary>
	/// Summary description for UrlUtility.
	/// </summary>
	public class UrlUtility
	{
		public UrlUtility() {
		}
		
		public static string GetDomain(string actualUrl, bool ignorePort) {
			// This allows us to ignore the targets port address when
			// determining what domain is involved.  We need to do this
			// to transcend environments (Test, SIT, Prod) when searching portals.
			if (ignorePort) {
				actualUrl = StripPathFromUrl(StripPortFromUrl(actualUrl)).ToLower();
			}

			return StripPathFromUrl(actualUrl).ToLower();
		}

		/// <summary>
		/// Tests the domains of the URLs for commonness, ignoring the subtle characteristics .com, .com/, testingstuff.com, etc...
		/// </summary>
		/// <param name="actualUrl">the URL to be tested; passes back the domain combined with the path of testUrl by using ref</param>
		/// <param name="testUrl">the URL representing the domain to test</param>
		/// <param name="ignorePort">whether the port is ignored when comparing domains</param>
		/// <returns></returns>
		public static bool AreDomainsEquivalent(ref string actualUrl, string testUrl, bool ignorePort) {
			string url = UrlUtility.GetDomain(actualUrl, ignorePort);
			string testUrlDomain = UrlUtility.GetDomain(testUrl, ignorePort);

			// Get URL Path so we can always give back a url that works
			// in the context of the current environment
			actualUrl = url + UrlUtility.GetUrlPath(testUrl);

			return url.Equals(testUrlDomain);
		}

		public static string GetUrlPath(string Url) {
			// With no "//", the prefix is just the first character, and Replace then removes every
			// occurrence of that character.
			int startIndex = Url.IndexOf("//");
			string safeHttpsHeader = Url.Substring(0, startIndex + 2);
			Url = Url.Replace(safeHttpsHeader, "");

			int endIndex = Url.IndexOf("/");
			if (endIndex > -1) return Url.Substring(endIndex);

			return "";
		}

		public static string StripPortFromUrl(string Url) {
			char[] delims = {':'};
			
			int startIndex = Url.IndexOf("//");
			string safeHttpsHeader = Url.Substring(0, startIndex + 2);
			Url = Url.Replace(safeHttpsHeader, "");
			Url = safeHttpsHeader + Url.Split(delims)[0];

			return Url;
		}

		public static string StripPathFromUrl(string Url) {
			// The host ends at the first '/' or '\' after the scheme.
			char[] delims = {'/','\\'};
			
			int startIndex = Url.IndexOf("//");
			string safeHttpsHeader = Url.Substring(0, startIndex + 2);
			Url = Url.Replace(safeHttpsHeader, "");
			Url = safeHttpsHeader + Url.Split(delims)[0];

			return Url;
		}
	}
}
