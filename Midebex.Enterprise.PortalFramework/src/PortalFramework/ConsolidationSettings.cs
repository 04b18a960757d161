using System;
using System.Configuration;

namespace Midebex.Enterprise.PortalFramework
{
	/// <summary>Represents and shadows the Consolidation Settings Stored in the Web.Config file..</summary>
	public class ConsolidationSettings
	{
		protected static string[] PropertyDefaultValues
		{
			get {return _propertyDefaultValues;}
		}

		protected static string[] PropertyValues
		{
			get {return _propertyValues;}
		}

		/// <summary>
		/// Member order must match the indexes of the default and value arrays. In the appSettings
		/// key, "__" becomes ".", so the last member reads
		/// "PortalFramework.Performance.ResourceExpiry".
		/// </summary>
		public enum Property
		{
			ParticipateInScriptConsolidation,
			ConsolidatedWebResourceBaseUrl,
			/// <summary>Used as indirect reference to config file, not to be used directly</summary>
			PortalFramework__Performance__ResourceExpiry
		}

		#region Auto Read Code
		private static string[] _propertyDefaultValues =
			{
				"True",
				"ConsolidatedWebResource.axd",
				"1"
			};

		private static string[] _propertyValues = new string[3];

		/// <summary>This is an all inclusive auto value resolver, the Property Values are shadowed in 
		/// static arrays, falling back to the config file and then to the defaults</summary>
		public static string GetProperty(Property name)
		{
			string propertyName = name.ToString().Replace("__", ".");
			string propertyValue = null;
			try {if (propertyValue == null) propertyValue = PropertyValues[((int)name)];}
			catch {}
			if (propertyValue != null) return propertyValue;

			propertyValue = System.Configuration.ConfigurationManager.AppSettings[propertyName];
			try {if (propertyValue == null) propertyValue = PropertyDefaultValues[((int)name)];}
			catch {}
			return propertyValue;
		}

		/// <summary>Maintains the state for whether to participate in script consolidation.</summary>
		public static bool ParticipateInScriptConsolidation
		{
			get 
			{
				// bool.Parse accepts only "true" or "false", in any case, and throws otherwise.
				return bool.Parse(GetProperty(Property.ParticipateInScriptConsolidation));
			}
			
			set 
			{
				PropertyValues[0] = value.ToString();
			}
		}

		/// <summary>The Resource Handler Url Base, e.g. [ConsolidatedWebResource.axd?]</summary>
		public static string ConsolidatedWebResourceBaseUrl
		{
			get {return GetProperty(Property.ConsolidatedWebResourceBaseUrl);}
			set {PropertyValues[1] = value;}
		}

		public static TimeSpan ResourceExpiryPeriod
		{
			get 
			{
				string timeSpanString = GetProperty(Property.PortalFramework__Performance__ResourceExpiry);
				// A "0" is prefixed before parsing: "1" becomes "01", one day, and "2:00" becomes
				// "02:00", two hours. A null or blank value falls back to "1", one day.
				timeSpanString = (((timeSpanString != null) && ((timeSpanString = timeSpanString.Trim()).Length > 0)) ? "0" + timeSpanString : "1");
				TimeSpan propertyValue = TimeSpan.Parse(timeSpanString);
				return propertyValue;
			}

			set 
			{
				PropertyValues[2] = value.ToString();
			}
		}
		#endregion Auto Read Code
	}
}
