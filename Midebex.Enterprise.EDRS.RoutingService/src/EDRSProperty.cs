/*
 * Writes one named value as an element whose Id attribute is the constructor's name and whose text
 * is val, e.g. ("Color", "Red") gives <Property Id="Color">Red</Property>.
 */
using System.Xml.Serialization;


namespace Midebex.Enterprise.EDRS.RoutingService
{
    [XmlRoot("Property", Namespace = "", IsNullable = false)]
    public class EDRSProperty
    {
        [XmlAttribute(DataType = "string")]
        public string Id;

        [XmlText]
        public string val;

        public EDRSProperty()
        {
        }

        public EDRSProperty(string name, string val)
        {
            this.Id = name;
            this.val = val;
        }
    }
}
