#region using references
using System.Xml.Serialization;
#endregion

namespace Midebex.Enterprise.PortalFramework.Fragments
{
    /// <summary>
    /// Serialization wrapper that allows us to control the structure of the PDF
    /// </summary>
    public class BannerIncludeFileFragment
    {
        private IncludeFileUrlFragment _serializedUrl;

        private string _url = string.Empty;
        private string _marginTop = string.Empty;
        private string _marginLeft = string.Empty;
        private string _height = string.Empty;
        private string _width = string.Empty;

        /// <summary>
        /// Url for a banner
        /// </summary>
        [XmlIgnore()]
        public string Url {
            get { return _url; }
            set { _url = value; _serializedUrl = null; }
        }

        /// <summary>
        /// Internal url field that makes the url serializable
        /// </summary>
        [XmlElement("Url")]
        public IncludeFileUrlFragment _SerializedUrl
        {
            get
            {
                // The wrapper is built on first read, and again after Url changes. The serializer
                // escapes the text itself.
                if (_serializedUrl == null)
                {
                    _serializedUrl = new IncludeFileUrlFragment();
                    _serializedUrl.UrlValue = Url;
                    // The image attribute stays empty when Url is empty. Otherwise it is "true" or
                    // "false".
                    _serializedUrl.IsImage = string.Empty;

                    if (!string.IsNullOrEmpty(Url))
                    {
                        // This is a case-sensitive substring test. "a.gif" and "b.jpeg" count as
                        // images, but "c.jpg" and "D.GIF" give "false".
                        if (Url.IndexOf(".gif") != -1 || Url.IndexOf(".jpeg") != -1)
                            _serializedUrl.IsImage = "true";
                        else
                            _serializedUrl.IsImage = "false";
                    }
                }
                return _serializedUrl;
            }
            set { 
                // On read, the url text is stored as it appears in the XML, and the image
                // attribute is not kept.
                Url = value.UrlValue;
            }
        }

        /// <summary>
        /// MarginTop for an iframe
        /// </summary>
        [XmlElement("MarginTop")]
        public string MarginTop
        {
            get { return _marginTop; }
            set { _marginTop = value; }
        }

        /// <summary>
        /// MarginLeft for an iframe
        /// </summary>
        [XmlElement("MarginLeft")]
        public string MarginLeft
        {
            get { return _marginLeft; }
            set { _marginLeft = value; }
        }

        /// <summary>
        /// Height of an iframe
        /// </summary>
        [XmlElement("Height")]
        public string Height
        {
            get { return _height; }
            set { _height = value; }
        }

        /// <summary>
        /// Width of a iframe
        /// </summary>
        [XmlElement("Width")]
        public string Width
        {
            get { return _width; }
            set { _width = value; }
        }
    }
}
