/*
 * Serializes one activity record as an <Activity> element whose fields are all written as XML
 * attributes.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace Midebex.Enterprise.EDRS.RoutingService
{
    [XmlRoot("Activity", Namespace = "", IsNullable = false)]
    public class EDRSActivity
    {
        [XmlAttribute(DataType = "string")]
        public string name;

        [XmlAttribute(DataType = "string")]
        public string errorcode;

        [XmlAttribute(DataType = "string")]
        public string messagetype;

        [XmlAttribute(DataType = "string")]
        public string message;

        /// <summary>
        /// Stamped with local time when the object is created, in yyyy-MM-dd HH:mm:ss form; when
        /// deserializing, a timestamp attribute in the XML replaces this value.
        /// </summary>
        [XmlAttribute(DataType = "string")]
        public string timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

        public EDRSActivity() 
        {
        }

        public EDRSActivity(string name, string errorcode, string messagetype, string message)
        {
            this.name = name;
            this.errorcode = errorcode;
            this.messagetype = messagetype;
            this.message = message;
        }
    }
}
