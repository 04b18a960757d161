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
		/// One table is shared by every instance. It is keyed by file path and holds the template
		/// text as strings for both GetInstanceOf and GetTextOf.
		/// </summary>
		static Hashtable _cachedTemplates = Hashtable.Synchronized(new Hashtable());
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

			// Only the template text is cached; each caller gets its own StringTemplate so
			// attributes set by one caller are not visible to the next.
			string cachedText = _cachedTemplates[templateFileName] as string;
			if (null == cachedText)
			{
				cachedText = PortalWebResource.GetServerSideResource(templateFileName);
				_cachedTemplates[templateFileName] = cachedText;
			}

			StringTemplate st = new StringTemplate(cachedText);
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
