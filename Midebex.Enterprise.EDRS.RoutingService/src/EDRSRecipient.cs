/*
 * Serializes a recipient as a <Recipient> element with an Id attribute and two wrapped lists:
 * RecipientInfo of Property items and RecipientAttachments of RecipientAttachment items.
 */
namespace Midebex.Enterprise.EDRS.RoutingService
{
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using System.Collections;


    [XmlRoot("Recipient", Namespace = "", IsNullable = false)]
    public class EDRSRecipient
    {
        [XmlAttribute(DataType = "string")]
        public string Id;

        /// <summary>
        /// The lists start empty rather than null; XmlSerializer accepts only the declared item
        /// type in each, so other objects added here fail serialization.
        /// </summary>
        [XmlArrayItemAttribute("Property", typeof(EDRSProperty))]
        [XmlArrayAttribute("RecipientInfo")]
        public ArrayList EDRSRecipientInfo = new ArrayList();
        
        [XmlArrayItem("RecipientAttachment", typeof(EDRSRecipientAttachment))]
        [XmlArray("RecipientAttachments")]
        public ArrayList EDRSRecipientAttachments = new ArrayList();

        public EDRSRecipient()
        {
        }

        public EDRSRecipient(string recipientId)
        {
            this.Id = recipientId;
        }
    }
}
