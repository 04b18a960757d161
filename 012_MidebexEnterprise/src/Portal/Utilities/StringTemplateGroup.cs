using System.IO;
using System.Collections;
using Midebex.Enterprise.PortalFramework;

namespace Midebex.Enterprise.Portal.Utilities
{
	/// <summary>
	/// Simplifies loading server side templates.
	/// </summary>
	public class StringTemplateGroup
	{		
		/// <summary>
		/// One table is shared by every instance. It is keyed by file path and holds StringTemplate
		/// objects from GetInstanceOf and strings from GetTextOf. If the same key holds the other
		/// type, the "as" cast yields null and the entry is reloaded and replaced.
		/// </summary>
		static Hashtable _cachedTemplates = new Hashtable();
		private string _templatePath;

		public StringTemplateGroup(string templatePath)
		{
			_templatePath = templatePath;
		}

		private static bool IsCacheDisabled
		{
			get
			{
				// Whenever an override path is set, every call reads the resource fresh and
				// nothing is cached.
				string path = PortalWebResource.GetLocalResourceOverridePath();
				return (null != path);
			}
		}
		
		public StringTemplate GetInstanceOf(string templateName)
		{
			string templateFileName = Path.Combine(_templatePath, templateName + ".st");
			if (IsCacheDisabled)
			{
				string templateText = PortalWebResource.GetServerSideResource(templateFileName);
				StringTemplate stNew = new StringTemplate(templateText);
				return stNew;
			}

			// A cached template is the same object for every caller, so attributes set by one
			// caller remain visible to the next.
			StringTemplate st = _cachedTemplates[templateFileName] as StringTemplate;
			if (null == st)
			{
				string templateText = PortalWebResource.GetServerSideResource(templateFileName);
				st = new StringTemplate(templateText);
				_cachedTemplates[templateFileName] = st;
			}

			return st;
		}

		public static string GetTextOf(string templateFn)
		{
			if (IsCacheDisabled)
			{
				string templateText = PortalWebResource.GetServerSideResource(templateFn);
				return templateText;
			}

			string st = _cachedTemplates[templateFn] as string;
			if (null == st)
			{
				st = PortalWebResource.GetServerSideResource(templateFn);
				_cachedTemplates[templateFn] = st;
			}

			return st;
		}
	}
}
