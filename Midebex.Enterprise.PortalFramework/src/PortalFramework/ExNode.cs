using System;
using System.Xml.Serialization;

namespace Midebex.Enterprise.PortalFramework
{
    /// <summary>
    /// Represents and Extension Node to the Menu/Page structure. This class
    /// is used to represent the other child nodes in a PDF Menu file that
    /// don't conform to the Menu/Page structure that's defined by default 
    /// </summary>
    public class ExNode : Node, INode
    {
        /// <summary>
        /// These fields hide the base fields. Because the overrides use them, the Node fields are
        /// never read for an ExNode.
        /// </summary>
        private string _name = String.Empty;
        private string _toolTip = String.Empty;
        private string _description = String.Empty;
        private string _url = String.Empty;
        private string _cdId = String.Empty;
        private bool _default;

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [XmlElement("Name")]
        public override string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Gets or sets the tool tip.
        /// </summary>
        /// <value>The tool tip.</value>
        [XmlElement("ToolTip")]
        public string ToolTip
        {
            get { return _toolTip; }
            set { _toolTip = value; }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        [XmlAttribute("desc")]
        public override string Description
        {
            // Description is written as the desc attribute here, not as an element like in
            // MenuNode and PageNode.
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// Gets or sets the URL.
        /// </summary>
        /// <value>The URL to the file that will be included in the pdf output.</value>
        [XmlText]
        public string Url
        {
            // Url is the element's own text, so a FiletoAdd entry carries the desc attribute,
            // Name, ToolTip and CdId children, plus the url as text content.
            get { return _url; }
            set { _url = value; }
        }

        /// <summary>
        /// Gets or sets the cd id.
        /// </summary>
        /// <value>The cd id.</value>
        [XmlElement("CdId")]
        public override string CdId
        {
            get { return _cdId; }
            set { _cdId = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ExNode"/> is default.
        /// </summary>
        /// <value><c>true</c> if default; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        public override bool Default
        {
            get { return _default; }
            set { _default = value; }
        }
    }
}
