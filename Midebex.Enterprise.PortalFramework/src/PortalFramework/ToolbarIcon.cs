using System;
using System.Xml.Serialization;

namespace Midebex.Enterprise.PortalFramework
{
    /// <summary>
    /// Contains Icon item information.
    /// </summary>
    [Serializable()]
    [System.Xml.Serialization.XmlRoot("Icon")]
    public class ToolbarIcon
    {
        /// <summary>
        /// Serialized with XmlSerializer, so the class needs a public parameterless constructor and
        /// public read/write properties; an element name changed here no longer matches stored XML.
        /// </summary>
        private string _name;
        /// <summary>
        /// The Icon's name
        /// </summary>
        [System.Xml.Serialization.XmlElement("Name")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        private string _cdId;
        /// <summary>
        /// The Icon's Content Document ID
        /// </summary>
        [System.Xml.Serialization.XmlElement("CdId")]
        public string CdId
        {
            get { return _cdId; }
            set { _cdId = value; }
        }
        /// <summary>
        /// Bool elements must hold "true" or "false" (or 1/0) as XmlSerializer reads them; a
        /// missing element leaves false.
        /// </summary>
        private bool _visible;
        /// <summary>
        /// Determine if the Toolbar Icon is visible.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Visible")]
        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }
        private string _imageUrl;
        /// <summary>
        /// Toolbar Icons's Image Url
        /// </summary>
        [System.Xml.Serialization.XmlElement("Url")]
        public string ImageUrl
        {
            get { return _imageUrl; }
            set { _imageUrl = value; }
        }
        private string _onClick;
        /// <summary>
        /// Toolbar Icon's javascript function invoked when clicked.
        /// </summary>
        [System.Xml.Serialization.XmlElement("OnClick")]
        public string OnClick
        {
            get { return _onClick; }
            set { _onClick = value; }
        }
        private string _tooltip;
        /// <summary>
        /// The Toolbar Icon's tooltip.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Tooltip")]
        public string Tooltip
        {
            get { return _tooltip; }
            set { _tooltip = value; }
        }
        private bool _newWindow;
        /// <summary>
        /// Determine if Content Document is contained in new window.
        /// </summary>
        [System.Xml.Serialization.XmlElement("NewWindow")]
        public bool NewWindow
        {
            get { return _newWindow; }
            set { _newWindow = value; }
        }
        /// <summary>
        /// Only meaningful when NewWindow is true; nothing in this class enforces that pairing.
        /// </summary>
        private bool _newWindowHasToolbar;
        /// <summary>
        /// If Content Document is contained in new window, add toolbar as well.
        /// </summary>
        [System.Xml.Serialization.XmlElement("NewWindowHasToolbar")]
        public bool NewWindowHasToolbar
        {
            get { return _newWindowHasToolbar; }
            set { _newWindowHasToolbar = value; }
        }
    }
}
