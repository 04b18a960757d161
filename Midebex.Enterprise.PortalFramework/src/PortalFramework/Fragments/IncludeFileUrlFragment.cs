#region using references
using System.Xml.Serialization;
#endregion

namespace Midebex.Enterprise.PortalFramework.Fragments
{
    /// <summary>
    /// Serialization wrapper that wraps an Url within a banner or site-included pdf
    /// </summary>
    public class IncludeFileUrlFragment
    {
        /// <summary>
        /// UrlValue is written as element text, and IsImage as the image attribute. A null IsImage
        /// leaves the attribute out.
        /// </summary>
        private string _urlValue = string.Empty;
        private string _isImage;

        /// <summary>
        /// Internal Url value that just stores the url as text
        /// </summary>
        [XmlText()]
        public string UrlValue {
            get { return _urlValue; }
            set { _urlValue = value; }
        }

        /// <summary>
        /// Internal IsImage field that indicates if the url is an image or HTML resource
        /// </summary>
        [XmlAttribute("image")]
        public string IsImage
        {
            get { return _isImage; }
            set { _isImage = value; }
        }
    }
}
