using System;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.IO;
using System.Xml;


namespace Midebex.Enterprise.PortalFramework
{
	/// <summary>
	/// Summary description for MSXMLWrapper.
	/// </summary>
	public class MSXMLWrapper 
	{
		public static string TransformNode(string xml, string xslt) 
		{
			// MSXML is a COM component, which is not there under Mono; .NET's own XSLT runs the
			// same transform of the xml text by the stylesheet text.
			XslCompiledTransform transform = new XslCompiledTransform();
			transform.Load(XmlReader.Create(new StringReader(xslt)));
			StringWriter writer = new StringWriter();
			transform.Transform(XmlReader.Create(new StringReader(xml)), null, writer);
			string returnValue = writer.ToString();

			// Add a carriage return, otherwise JavaScript will malfunction on the page. This could possibly be an MSXML bug.
			returnValue = returnValue + Convert.ToChar(13) + Convert.ToChar(10);

			return returnValue;
		}

	}
}
