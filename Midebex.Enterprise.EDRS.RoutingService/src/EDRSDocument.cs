/*
 * Holds a routing document (app info plus ArrayLists of attachments, recipients and audit trail
 * activities) and converts it to and from XML text. The XmlRoot, XmlArray and XmlArrayItem
 * attributes fix the element names. Serialize and Deserialize each build an XmlSerializer for this
 * type, so they read and write the same element layout.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml.Serialization;

namespace Midebex.Enterprise.EDRS.RoutingService
{
	/// <summary>
	/// Summary description for EDRSDocument.
	/// </summary>
	[XmlRoot("RoutingServiceDocument", Namespace="", IsNullable=false)] 
	public class EDRSDocument
	{
		#region Properties

		/// <summary>
		/// EDRS route request data
		/// </summary>
		public EDRSAppInfo    AppInfo;

		/// <summary>
		/// EDRS file attachments
		/// </summary>
		[XmlArray("Attachments")] 
		[XmlArrayItem("Attachment", typeof(EDRSAttachment))] 
		public System.Collections.ArrayList      Attachments = new System.Collections.ArrayList();
		///<summary>
		/// EDRS recepient information
		/// </summary>
		[XmlArrayItem("Recipient", typeof(EDRSRecipient))]
		[XmlArray("Recipients")] 
		public System.Collections.ArrayList    Recipients = new System.Collections.ArrayList();
		///<summary>
		/// EDRS audit trail information
		/// </summary>
		[XmlArrayItem("Activity", typeof(EDRSActivity))]
		[XmlArray("AuditTrail")] 
		public System.Collections.ArrayList    AuditTrail = new System.Collections.ArrayList();

		#endregion

		#region Methods

		/// <summary>
		/// Writes the whole document, lists included, as XML text. A null argument throws
		/// ArgumentNullException before any writer is made.
		/// </summary>
		public static string Serialize(EDRSDocument serviceDocument)
		{
			string serializedDocument;
		
			if(serviceDocument == null) { throw (new System.ArgumentNullException ("serviceDocument", "serviceDocument cannot be null.")); }

			StringWriter stringWriter = null;

			try 
			{
				stringWriter = new StringWriter();
				// Writing to a StringWriter makes the XML declaration name utf-16 as the encoding.
				XmlSerializer xmlSerializer = new XmlSerializer(typeof(EDRSDocument));

				xmlSerializer.Serialize(stringWriter, serviceDocument);

				serializedDocument = stringWriter.ToString();
			}
			finally 
			{
				if (stringWriter != null) 
				{	
					stringWriter.Close();
				}
			}

			return serializedDocument;
		}

		/// <summary>
		/// Parses XML text back into a document. A null string throws ArgumentNullException, and
		/// text whose root element is not RoutingServiceDocument makes the serializer throw.
		/// </summary>
		public static EDRSDocument Deserialize(string serializedData)
		{
			EDRSDocument serviceDocument;

			if(serializedData == null) { throw (new System.ArgumentNullException ("serializedData", "The input cannot be null.")); }

			StringReader stringReader = null;

			try 
			{
				stringReader = new StringReader(serializedData);
				XmlSerializer xmlSerializer = new XmlSerializer(typeof(EDRSDocument));

				serviceDocument = (EDRSDocument)xmlSerializer.Deserialize(stringReader);
			}
			finally 
			{
				if (stringReader != null) 
				{	
					stringReader.Close();
				}
			}

			return serviceDocument;
		}

		#endregion
	}
}
