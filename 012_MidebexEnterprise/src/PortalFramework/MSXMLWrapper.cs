using System;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Reflection;


namespace Midebex.Enterprise.PortalFramework
{
	/// <summary>
	/// Summary description for MSXMLWrapper.
	/// </summary>
	public class MSXMLWrapper 
	{
		public static string TransformNode(string xml, string xslt) 
		{
			Type t;
			// The COM type is found by ProgID at run time, so the component must be registered on
			// the server or GetTypeFromProgID returns null.
			t = Type.GetTypeFromProgID("Msxml2.DOMDocument");
			object domDoc = Activator.CreateInstance(t);
			
			object[] parameters = new object[1];

			//load the xml
			parameters[0] = xml;
			Boolean success = (Boolean)t.InvokeMember("loadXML",BindingFlags.InvokeMethod,null, domDoc, parameters);
			if(!success) 
			{
				// On a failed load the parser's reason text is read and thrown with the message.
				object parseError = t.InvokeMember("parseError", BindingFlags.GetProperty, null, domDoc, new object[] {});
				string parseErrorReason = (string)t.InvokeMember("reason", BindingFlags.GetProperty, null, parseError, new object[] {});
				throw new Exception("loadXML error: " + parseErrorReason);
			}


			//load the stylesheet
			Type t2;
			// The stylesheet is loaded into a second instance of the same DOM type, so the source
			// document stays unchanged.
			t2 = t;
			object domDoc2 = Activator.CreateInstance(t2);

			parameters[0] = xslt;
			success = (Boolean)t2.InvokeMember("loadXML",BindingFlags.InvokeMethod,null, domDoc2, parameters);
			if(!success) 
			{
				object parseError = t2.InvokeMember("parseError", BindingFlags.GetProperty, null, domDoc2, new object[] {});
				string parseErrorReason = (string)t2.InvokeMember("reason", BindingFlags.GetProperty, null, parseError, new object[] {});
				throw new Exception("loadXML error: " + parseErrorReason);
			}


			//Transform
			parameters[0] = domDoc2;

			string returnValue = (string)t.InvokeMember("transformNode",BindingFlags.InvokeMethod,null, domDoc, parameters);

			// Add a carriage return, otherwise JavaScript will malfunction on the page. This could possibly be an MSXML bug.
			returnValue = returnValue + Convert.ToChar(13) + Convert.ToChar(10);

			return returnValue;
		}

	}
}
