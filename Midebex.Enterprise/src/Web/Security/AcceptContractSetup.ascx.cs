/*
 * Carries the cross-site scripting settings taken from one configuration section node. The
 * constructor pulls four attributes off the node and turns two of them into flags. Callers obtain
 * the built object through getConfig, which asks the configuration system for the section.
 */
namespace Midebex.Enterprise.Web.Security
{
	using System;
	using System.Xml; 
	using System.Web;
	using System.Web.Security; 
	using System.Configuration; 

	public class CssConfigData
	{

		public const string CSS_CONFIG_SECTION_NAME = "MidebexCrossSiteScripting";
		public const string CSS_PATTERN_FILE = "patternFile";
		public const string CSS_REDIRECT_URL = "redirectURL";
		public const string CSS_ENABLED = "enabled";
		public const string CSS_LOGGING = "logging";

		private string _patternFile;
		private bool _loggingEnabled;
		private bool _debugEnabled;
		private string _redirectHelpURL = "";
		private bool _isEnabled = true;

		/// <summary>
		/// Contructor reads value from internal config
		/// </summary>
		public CssConfigData(object parent, object configContext, XmlNode section)
		{
            
			// All four attributes must be present, since each Value is read below without a null
			// check.
			XmlNode patternFile = getSectionValue(CSS_PATTERN_FILE, ref section);

			XmlNode redirectURL = getSectionValue(CSS_REDIRECT_URL, ref section);

			XmlNode isEnabled = getSectionValue(CSS_ENABLED, ref section);

			XmlNode loggingEnabled = getSectionValue(CSS_LOGGING, ref section);

			_patternFile = patternFile.Value.ToString();
			_redirectHelpURL = redirectURL.Value.ToString();
            // The match is exact and case-sensitive: "true" gives true, while "True" or "1" gives
            // false.
            _isEnabled = (isEnabled.Value.ToString().Equals("true")) ? true : false;
			_loggingEnabled = (loggingEnabled.Value.ToString().Equals("true")) ? true : false;
		}

		public string PatternFile
		{
			get { return _patternFile; }
		}

		public string RedirectHelpURL 
		{ 
			get { return _redirectHelpURL; }
		}

		public bool IsEnabled
		{
			get { return _isEnabled; }
		}

		public bool LoggingEnabled
		{
			get { return _loggingEnabled; }
		}

		public bool DebugEnabled
		{
			get { return _debugEnabled; }
		}

		private XmlNode getSectionValue(string localName, ref XmlNode section)
		{
			XmlNode node;
		
			if (section != null) 
			{
				try 
				{
					// RemoveNamedItem detaches the attribute as it returns it, so a second call
					// for the same name on this node gets null; any error here also yields null.
					node = section.Attributes.RemoveNamedItem(localName);
				}
				catch 
				{
					node = null;
				}
			}
			else
				return null;

			return node;
		}


		/// <summary>
		/// Helper method used by the class to
		/// obtain the confuration data from the
		/// underlyung .NET configuration system
		/// </summary>
		/// <returns></returns>
		public static CssConfigData getConfig()
		{
			
			if(ConfigurationSettings.GetConfig(CSS_CONFIG_SECTION_NAME) != null)
			{
				// The cast holds only when the handler registered for this section returns a
				// CssConfigData.
				return (CssConfigData) ConfigurationSettings.GetConfig(CSS_CONFIG_SECTION_NAME);
			}
			else
			{
				throw new ConfigurationException("Configuration section '" + CSS_CONFIG_SECTION_NAME + "' not found");
			}
		}
	}
}
