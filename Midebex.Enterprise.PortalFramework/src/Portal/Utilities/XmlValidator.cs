/*
 * Validates XML text against one XSD file and collects every validation message instead of
 * stopping at the first. IsValid loads the schema, reads the whole document through a validating
 * reader that reports to ValidationHandler, and returns true only when the handler was never
 * called.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.IO;

namespace Midebex.Enterprise.Portal.Utilities
{
	
	public class XmlValidator
	{	
		/// <summary>
		/// Errors are reset at the start of each IsValid call, so they describe only the
		/// document checked most recently on this instance.
		/// </summary>
		public int errorCount;
		/// <summary>
		/// Messages from the last IsValid call, each ending in CRLF.
		/// </summary>
		public string errorMsg;
        /// <summary>
        /// Path of the schema file, which is read again on every IsValid call.
        /// </summary>
        private string _xsdFn;

		public XmlValidator(string xsdFn)
		{
			errorCount = 0;
			errorMsg = "";
            _xsdFn = xsdFn;
		}

		public void ValidationHandler(Object sender, ValidationEventArgs args)
		{
			errorMsg += args.Message + "\r\n";
			errorCount++;
		}

		public bool IsValid(string strXMLDoc)
		{
			errorCount = 0;
			errorMsg = "";
			XmlTextReader xsdReader = new XmlTextReader(_xsdFn);

			XmlReaderSettings xmlSettings = new XmlReaderSettings();
			xmlSettings.ValidationEventHandler += new System.Xml.Schema.ValidationEventHandler(this.ValidationHandler);
			xmlSettings.ValidationType = ValidationType.Schema;
		    
		    XmlSchemaSet xs = new XmlSchemaSet();
			// A null namespace makes the set use the targetNamespace declared in the schema.
			xs.Add(null, xsdReader);
			xmlSettings.Schemas.Add(xs);

			// strXMLDoc is XML content, not a path, and is parsed as a whole document.
			XmlTextReader xmlReader = new XmlTextReader(strXMLDoc, XmlNodeType.Document, null);
			// With no resolver, the reader does not fetch external resources the document refers
			// to.
			xmlReader.XmlResolver = null;
			
			using (XmlReader vreader = XmlReader.Create(xmlReader, xmlSettings))
			{
				while (vreader.Read());
			} 
			
			xmlReader.Close();
			xsdReader.Close();

			return (0 == errorCount);
		}

		public bool IsValid(XmlDocument xdoc)
		{
            // Serializes the document and validates that text, so in-memory edits are included in
            // the check.
            return IsValid(xdoc.OuterXml);
		}

	}
}
