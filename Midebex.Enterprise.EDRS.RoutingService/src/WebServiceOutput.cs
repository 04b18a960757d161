/*
 * Maps the web service's RoutingServiceOutput XML to a list of validation entries, each with a
 * success flag, a numeric code and a message held as XML attributes. Static methods convert
 * between the XML text and objects; null or empty input returns null instead of throwing.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Midebex.Enterprise.EDRS.RoutingService
{
	[XmlRoot("ValidationError", Namespace = "", IsNullable = false)]
	public class EDRSValidationError
	{
		[XmlAttribute(DataType = "boolean")]
		public bool validationSuccess;
		[XmlAttribute(DataType = "long")]
		public long validationCode;
		[XmlAttribute(DataType = "string")]
		public string validationMessage;

		public EDRSValidationError()
		{ }
		public EDRSValidationError(bool success, long errorValue, string messagetype)
		{
			validationSuccess = success;
			validationCode = errorValue;
			validationMessage = messagetype;
		}
	}

	[XmlRoot("RoutingServiceOutput", Namespace = "", IsNullable = false)]
	public class WebServiceOutput
	{
		/// <summary>
		/// The ArrayList serializes as a ValidationErrors element whose ValidationError children
		/// become EDRSValidationError objects. The field starts as an empty list, so enumeration
		/// works when nothing has been added.
		/// </summary>
		[XmlArray("ValidationErrors")]
		[XmlArrayItem("ValidationError", typeof(EDRSValidationError))]
		public ArrayList ValidationErrors = new ArrayList();

		public static WebServiceOutput Deserialize(string data)
		{
			if (String.IsNullOrEmpty(data))
			{
				return null;
			}
			WebServiceOutput tDoc;
			var xmlStream = new StringReader(data);
			var trdr = new XmlTextReader(xmlStream);
			// With no resolver, external DTDs and entities referenced by the response are not
			// fetched.
			trdr.XmlResolver = null;
			var mySerializer = new XmlSerializer(typeof(WebServiceOutput));
			// Malformed XML or a mismatched root element makes the serializer throw
			// InvalidOperationException.
			tDoc = (WebServiceOutput)(mySerializer.Deserialize(trdr));

			return tDoc;
		}

		public static string Serialize(WebServiceOutput tDoc)
		{
			// A null object yields null instead of an empty document.
			if (tDoc == null)
			{
				return null;
			}
			StringWriter sw = null;
			string tData;

			try
			{
				sw = new StringWriter();
				var mySerializer = new XmlSerializer(typeof(WebServiceOutput));
				mySerializer.Serialize(sw, tDoc);
				tData = sw.ToString();
			}
			finally
			{
				// The finally block closes the writer even when serialization throws.
				if (sw != null)
				{
					sw.Close();
				}
			}
			return tData;
		}
	}
}
