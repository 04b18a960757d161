namespace Midebex.Enterprise.Web.Security
{
	using System.Xml;
    using System.Configuration;

	/// <summary>
	/// Class that implements .NET IconfigurationSectionHandler and take care of building
	/// our own configuration section for cross site scripting settings.
	/// </summary>
	public class CssSectionHandler:IConfigurationSectionHandler
	{
		public CssSectionHandler() 
		{
		}

		/// <summary>
		/// Method that parses customized config section in the config file and code 
		/// it into an instance of Midebex.Enterprise.Web.Security.CssConfigData class
		/// that holds all the values contained within that section
		/// </summary>
		/// <param name="parent">Configuration settings in a corresponding parent configuration section.</param>
		/// <param name="input"> Configuration context object.</param>
		/// <param name="node">Section XmlNode with configuration data.</param>
		/// <returns> An Midebex.Enterprise.Web.Security.CssConfigData instance that represents the config section.</returns>
		virtual public object Create(object parent, object input, XmlNode node)
		{
			// Parent and context are passed on, but CssConfigData reads only the section node, so
			// inherited section values are ignored.
			return new CssConfigData(parent, input, node);
		}
	}
}
