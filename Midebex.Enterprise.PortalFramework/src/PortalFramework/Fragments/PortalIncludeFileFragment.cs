using System;
using System.Xml;
using System.Xml.Serialization;
using Midebex.Enterprise.ExceptionManagement;

namespace Midebex.Enterprise.PortalFramework.Fragments
{
    /// <summary>
    /// Serialization wrapper that allows us to control the structure of the PDF
    /// </summary>
    public class PortalIncludeFileFragment
    {
        private IncludeFileUrlFragment _serializedUrl;

        private string _url = string.Empty;
        private string _marginHeight = string.Empty;
        private string _marginWidth = string.Empty;
        private string _height = string.Empty;
        private string _width = string.Empty;
        private bool _floatIFrame;

        /// <summary>
        /// Url for the portal region (content frame)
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
                // Built once and cached until Url changes. The serializer escapes the text
                // itself.
                if (_serializedUrl == null)
                {
                    _serializedUrl = new IncludeFileUrlFragment();
                    _serializedUrl.UrlValue = Url;
                    _serializedUrl.IsImage = string.Empty;

                    if (!string.IsNullOrEmpty(Url))
                    {
                        // The same case-sensitive ".gif"/".jpeg" substring rule as the other
                        // include fragments.
                        if (Url.IndexOf(".gif") != -1 || Url.IndexOf(".jpeg") != -1)
                            _serializedUrl.IsImage = "true";
                        else
                            _serializedUrl.IsImage = "false";
                    }
                }
                return _serializedUrl;
            }
            set { 
                // Only the text is kept on read. The image attribute is recomputed from Url when
                // the object is written again.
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

        /// <summary>
        /// Used to mark that the url should be displayed as a floating IFrame
        /// </summary>
        [XmlIgnore()]
        public bool FloatIFrame
        {
            get { return _floatIFrame; }
            set { _floatIFrame = value; }
        }

        /// <summary>
        /// Internal FloatIFrame value to allow for serialization
        /// </summary>
        [XmlElement(ElementName = "Float", IsNullable = false)]
        public string SerializableFloatIFrame
        {
            // Always written, as lowercase "true" or "false".
            get { return FloatIFrame.ToString().ToLower();  }
            set
            {
                // A missing Float element leaves the flag false. Convert.ToBoolean ignores case,
                // but it throws FormatException for text other than true or false.
                if(value != null) 
                    FloatIFrame = Convert.ToBoolean(value);
            }
        }
    }
}
