/*
 * Describes an attachment as an <Attachment> element with Id, Name and FileSize written as
 * attributes.
 */
namespace Midebex.Enterprise.EDRS.RoutingService
{
    using System.Xml.Schema;
    using System.Xml.Serialization;


    [XmlRoot("Attachment", Namespace = "", IsNullable = false)]
    public class EDRSAttachment
    {
        [XmlAttribute(DataType = "string")]
        public string Id;

        [XmlAttribute(DataType = "string")]
        public string Name;

        [XmlAttribute(DataType = "int")]
        public int FileSize;
        /// <summary>
        /// Having no XmlAttribute marker, this field is written as a child element rather than an
        /// attribute.
        /// </summary>
        public string OriginalLocation;

        public EDRSAttachment()
        {
        }

        public EDRSAttachment(string id, string name, int fileSize, string originalLocation)
        {
            Id = id;
            Name = name;
            FileSize = fileSize;
            OriginalLocation = originalLocation;
        }
    }
}
