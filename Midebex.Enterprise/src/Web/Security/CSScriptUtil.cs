/*
 * Builds one regular expression from the text of the suspiciousPatterns element in a pattern file,
 * then tests an HTTP request's form, query string and cookie values against it, answering true
 * only on a match.
 */
namespace Midebex.Enterprise.Web.Security
{
	using System;
	using System.Text;
	using System.Text.RegularExpressions;
	using System.Web;
	using Midebex.Enterprise.Xml;

	public class CSScriptUtil
	{       
		private const string SUSPICIOUS_PATTERN_TAG = "suspiciousPatterns";
		private const string XML_FILE_TAG_ERROR_MSG = "CSS pattern xml file missing 'suspiciousPatterns' tag.  ";
		/// <summary>
		/// Static, so each new instance replaces the pattern that every instance uses.
		/// </summary>
		private static Regex _regEx;

		public CSScriptUtil(string patternFile)
		{
			XmlUtility xmlParser = new XmlUtility(patternFile);
			string patternReg = xmlParser.getValue(SUSPICIOUS_PATTERN_TAG);
			if (patternReg == null) 
				throw new Exception(XML_FILE_TAG_ERROR_MSG + "patternFile: " + patternFile);
			
			_regEx = new Regex(patternReg);
		}
		
		/// <summary>
		/// Checks form values, query string values and cookie values against the suspicious patterns
		/// </summary>
		/// <param name="httpRequest"></param>
		/// <returns></returns>
		public bool isSuspiciousPatternsFound(HttpRequest httpRequest)
		{
			if (httpRequest != null)			
			{
				// Values are joined with no separator, so a match can span two adjacent values:
				// "ab" followed by "cd" matches the pattern abcd.
				StringBuilder sb = new StringBuilder();
		
				for (int i=0; i < httpRequest.Form.Count; i++)
					sb.Append(httpRequest.Form.Get(i));
				for (int i=0; i < httpRequest.QueryString.Count; i++)
					sb.Append(httpRequest.QueryString[i]);
				for (int i=0; i < httpRequest.Cookies.Count; i++)
					sb.Append(httpRequest.Cookies[i].Value);
				try
				{
					return _regEx.IsMatch(sb.ToString());
				}
				catch 
				{ 
					// A failure while matching is reported as no match.
					return false;
				}
			}
                
			return false;
		}
	}
}
