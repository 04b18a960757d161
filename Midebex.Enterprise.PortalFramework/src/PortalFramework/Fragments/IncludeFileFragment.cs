#region using references
using System.Xml.Serialization;
#endregion

namespace Midebex.Enterprise.PortalFramework.Fragments
{
    /// <summary>
    /// Serialization wrapper that allows us to control the structure of the PDF
    /// </summary>
    public class IncludeFileFragment
    {
        private IncludeFileUrlFragment _serializedUrl;

        private string _url = string.Empty;
        private string _marginHeight = string.Empty;
        private string _marginWidth = string.Empty;
        private string _height = string.Empty;
        private string _width = string.Empty;

        /// <summary>
        /// Url for an included file
        /// </summary>
        [XmlIgnore()]
        public string Url
        {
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
                // Built lazily, and again after Url is set. The serializer escapes the text
                // itself.
                if (_serializedUrl == null)
                {
                    _serializedUrl = new IncludeFileUrlFragment();
                    _serializedUrl.UrlValue = Url;
                    // Left empty for an empty Url, so no image flag is implied when there is no
                    // resource.
                    _serializedUrl.IsImage = string.Empty;

                    if (!string.IsNullOrEmpty(Url))
                    {
                        // Case-sensitive match on ".gif" or ".jpeg" anywhere in the url. Names
                        // such as ".jpg" and ".PNG" count as not an image.
                        if (Url.IndexOf(".gif") != -1 || Url.IndexOf(".jpeg") != -1)
                            _serializedUrl.IsImage = "true";
                        else
                            _serializedUrl.IsImage = "false";
                    }
                }
                return _serializedUrl;
            }
            set { 
                // Deserialization sets only Url. IsImage is recomputed from it on the next write.
                Url = value.UrlValue;
            }
        }

        /// <summary>
        /// MarginHeight for an iframe
        /// </summary>
        [XmlElement("MarginHeight")]
        public string MarginHeight
        {
            get { return _marginHeight; }
            set { _marginHeight = value; }
        }

        /// <summary>
        /// MarginWidth for an iframe
        /// </summary>
        [XmlElement("MarginWidth")]
        public string MarginWidth
        {
            get { return _marginWidth; }
            set { _marginWidth = value; }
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
