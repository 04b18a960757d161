/*
 * Holds a list of properties that XmlSerializer writes as repeated <Property> children directly
 * under <RecipientAttachment>, with no wrapping element.
 */
using System;

namespace Midebex.Enterprise.EDRS.RoutingService
{
    using System.Xml.Serialization;
    using System.Collections;


    [XmlRoot("RecipientAttachment", Namespace = "", IsNullable = false)]
    public class EDRSRecipientAttachment
    {
        [XmlElement(Type = typeof(EDRSProperty))]
        public ArrayList Property = new ArrayList();

        public EDRSRecipientAttachment()
        {
        }
    }

}
