/*
 * Loads Attribute elements from an XML file into PAAttribute objects. The constructor picks the
 * file under the registry-supplied directory, else under a fixed directory;
 * getUserTypeChildClassNames then scans the whole file.
 */
using System;
using System.Collections;
using System.Xml;
using System.IO;
using Microsoft.Win32;
using Midebex.Enterprise.Security.Solutions.UserOM;

namespace Midebex.Enterprise.Security.Solutions.UserTypeInfo
{

	public class UserTypeInfo
	{
		private const string TYPEINFO_FILE = "userTypeInfo2.xml";
		private const string DEFAULT_PATH = @"C:\PortalBypass\";
		private string filename;

		public UserTypeInfo()
		{
			filename = RegistryHelper.getPath() + TYPEINFO_FILE;

			if(!File.Exists(filename))
				filename = @"C:\PortalBypass\" + "userTypeInfo2.xml";
		}
		public IPAAttribute[] getUserTypeChildClassNames()
		{
			ArrayList attributeArray = new ArrayList();
			
			XmlTextReader reader = new XmlTextReader(new
				StreamReader(filename));
			// With XmlResolver set to null, the reader does not fetch external entities or DTDs.
			reader.XmlResolver = null;

			reader.Read();

			do
			{
				if (reader.Name == "Attribute" && reader.IsStartElement())
				{
					attributeArray.Add(new PAAttribute(reader));
				}
			} while (reader.Read());
		
			reader.Close();
			return (PAAttribute[])attributeArray.ToArray(typeof(PAAttribute));
			
		}
	}
}
