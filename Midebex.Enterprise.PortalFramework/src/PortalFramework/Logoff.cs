/*
 * Maps a logoff setting to XML: the enabled flag, a string defaulting to "false", is the element's
 * text, and the url becomes an attribute.
 */
using System.Xml.Serialization;

namespace Midebex.Enterprise.PortalFramework
{
    public class Logoff
    {
        private string _enabled = "false";

        [XmlText]
        public string Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        private string _url = string.Empty;

        [XmlAttribute("url")]
        public string Url
        {
            get { return _url; }
            set { _url = value; }
        }

        // Indicates whether the specified URL property should be serialized.
        [XmlIgnore]
        public bool UrlSpecified
        {
            get
            {
                // XmlSerializer honours this NameSpecified pattern, so a null or empty Url leaves
                // the url attribute out of the output.
                return !string.IsNullOrEmpty(Url);
            }
        }
    }
}
