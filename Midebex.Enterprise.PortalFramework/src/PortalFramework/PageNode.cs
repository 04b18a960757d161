using System;
using System.Xml.Serialization;
using System.Xml;

namespace Midebex.Enterprise.PortalFramework
{
    /// <summary>
    /// Encapsulates the properties and methods of a Navigation Page
    /// </summary>
    [Serializable()]
    [XmlRoot("Page")]
    public class PageNode : Node, INode
    {
        string _name = "New Page";
        string _toolTip = String.Empty;
        string _description = "New Page";
        string _url = String.Empty;
        string _cdId = GUIDUtils.GUIDTo36ByteString();
        bool _visible, _secure, _newWindow, _launchReplace;
        bool _enabled = true;
        bool? _newWindowFullScreen;
        bool _default;
        string _owner = string.Empty;
        bool _display = true;
        bool _splitTitle = false;
        bool _newWindowHasToolbar = false;
        string _dropDownMenu;
        string _dropDownSeparator;
        bool? _persistant = null;

        /// <summary>
        /// Typed as INode because a page can sit under a MenuNode or directly under another node.
        /// The Id format depends on which one it is.
        /// </summary>
        private INode _parentNode;

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [XmlIgnore()]
        public override string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Internal field used for serialization of the Name field (a CDATA XMLNode)
        /// </summary>
        [XmlElement("Name")]
        public XmlNode _SerializeOnlyName
        {
            get
            {
                // Text that needs wrapping is written as CDATA, and anything else as a plain text
                // node. On read, only the node's Value is taken.
                if (PDFUtility.ContainsCharactersRequiringWrapping(Name))
                    return new XmlDocument().CreateCDataSection(Name);
                else
                    return new XmlDocument().CreateTextNode(Name);
            }
            set
            {
                if (value != null)
                    Name = value.Value;
            }
        }

        /// <summary>
        /// Gets or sets the tool tip.
        /// </summary>
        /// <value>The tool tip.</value>
        [XmlIgnore()]
        public string ToolTip
        {
            get { return _toolTip; }
            set { _toolTip = value; }
        }

        /// <summary>
        /// Internal field used for serialization of the ToolTip field (a CDATA XMLNode)
        /// </summary>
        [XmlElement("ToolTip")]
        public XmlNode _SerializeOnlyToolTip
        {
            get {
                if (PDFUtility.ContainsCharactersRequiringWrapping(ToolTip))
                    return new XmlDocument().CreateCDataSection(ToolTip);
                else
                    return new XmlDocument().CreateTextNode(ToolTip);
            }
            set
            {
                if (value != null)
                    ToolTip = value.Value;
            }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        [XmlIgnore()]
        public override string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// Internal field used for serialization of the Description field (a CDATA XMLnode)
        /// </summary>
        [XmlElement("Description")]
        public XmlNode _SerializeOnlyDescription
        {
            get
            {
                if (PDFUtility.ContainsCharactersRequiringWrapping(Description))
                    return new XmlDocument().CreateCDataSection(Description);
                else
                    return new XmlDocument().CreateTextNode(Description);
            }
            set {
                if (value != null)
                    Description = value.Value;
            }
        }

        /// <summary>
        /// Gets or sets the URL.
        /// </summary>
        /// <value>The URL.</value>
        [XmlIgnore()]
        public string Url
        {
            get { return _url; }
            set { _url = value; }
        }

        /// <summary>
        /// Internal field used for serialization of the Url field (a CDATA XMLNode)
        /// </summary>
        [XmlElement("Url")]
        public XmlNode _SerializeOnlyUrl
        {
            get
            {
                if (PDFUtility.ContainsCharactersRequiringWrapping(Url))
                    return new XmlDocument().CreateCDataSection(Url);
                else
                    return new XmlDocument().CreateTextNode(Url);
            }
            set {
                if (value != null)
                    Url = value.Value;
            }
        }

        /// <summary>
        /// Internal field used for serialization of the Id field (a CDATA XMLNode)
        /// </summary>
        [XmlElement("Id")]
        public XmlNode _SerializeOnlyId
        {
            get {
                string id = string.Empty;

                PDFUtility utils = new PDFUtility();

                // Id examples: under a menu M in tab T it is "mnu" + T + "_" + M + "_" + page.
                // Under any other parent P it is "mnu" + P + "_" + page. Each part passes through
                // NormalizeName.
                if(ParentNode != null)
                {
                    if(ParentNode is MenuNode)
                    {
                        TabNode tabParent = ((MenuNode)ParentNode).ParentNode;
                        id = string.Format("mnu{0}_{1}_{2}", utils.NormalizeName(tabParent.Name), utils.NormalizeName(ParentNode.Name), utils.NormalizeName(Name));
                    }
                    else
                        id = string.Format("mnu{0}_{1}", utils.NormalizeName(ParentNode.Name), utils.NormalizeName(Name));
                }
                else
                    throw new XmlException("Unable to generate PageNode Id - ParentNode isn't set");

                //Based on the string, choose a cdata section or a standard text node
                if (PDFUtility.ContainsCharactersRequiringWrapping(id))
                    return new XmlDocument().CreateCDataSection(id);
                else
                    return new XmlDocument().CreateTextNode(id);
            }
            // Incoming Id values are discarded. The id is always rebuilt from the current names.
            set { //ignore
            }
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
        /// Gets or sets a value indicating whether this <see cref="PageNode"/> is visible.
        /// </summary>
        /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
        [XmlIgnore()]
        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        /// <summary>
        /// Internal field used for serialization of the Visible field (a String)
        /// </summary>
        [XmlElement("Visible")]
        public string _serializableVisible
        {
            get { return Visible.ToString().ToLower();  }
            set {
                if (value != null)
                    Visible = Convert.ToBoolean(value.ToLower());
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="PageNode"/> is enabled.
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        [XmlElement("Enabled")]
        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="PageNode"/> is secure.
        /// </summary>
        /// <value><c>true</c> if secure; otherwise, <c>false</c>.</value>
        [XmlElement("Secure")]
        public bool Secure
        {
            get { return _secure; }
            set { _secure = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="PageNode"/> is new window.
        /// </summary>
        /// <value><c>true</c> if new window; otherwise, <c>false</c>.</value>
        [XmlElement("NewWindow")]
        public bool NewWindow
        {
            get { return _newWindow; }
            set { _newWindow = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="PageNode"/> is new window full screen.
        /// </summary>
        /// <value>
        ///   <c>true</c> if new window full screen; otherwise, <c>false</c>.
        /// </value>
        [XmlIgnore()]
        public bool NewWindowFullScreen
        {
            get { return (_newWindowFullScreen.HasValue && _newWindowFullScreen.Value); }
            set { _newWindowFullScreen = value; }
        }

        /// <summary>
        /// Internal field used for serialization of the NewWindowFullScreen field (a String)
        /// </summary>
        [XmlElement("NewWindowFullScreen")]
        public string _SerializeOnlyNewWindowFullScreen
        {
            get {
                // Unlike the other flags, this one is written with bool.ToString, so it appears as
                // "True" or "False". Null omits the element.
                if (_newWindowFullScreen.HasValue)
                    return _newWindowFullScreen.Value.ToString();
                return null;
            }
            // Convert.ToBoolean(null) returns false, so a missing element sets an explicit false
            // rather than leaving the value unset.
            set { NewWindowFullScreen = Convert.ToBoolean(value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="PageNode"/> is launch replace.
        /// </summary>
        /// <value><c>true</c> if launch replace; otherwise, <c>false</c>.</value>
        [XmlElement("LaunchReplace")]
        public bool LaunchReplace
        {
            get { return _launchReplace; }
            set { _launchReplace = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="PageNode"/> is default.
        /// </summary>
        /// <value><c>true</c> if default; otherwise, <c>false</c>.</value>
        [XmlElement("Default")]
        public override bool Default
        {
            get { return _default; }
            set { _default = value; }
        }

        /// <summary>
        /// Gets or sets the owner.
        /// </summary>
        /// <value>The owner.</value>
        [XmlElement("Owner")]
        public string Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [split title].
        /// </summary>
        /// <value><c>true</c> if [split title]; otherwise, <c>false</c>.</value>
        [XmlElement("SplitTitle")]
        public bool SplitTitle
        {
            get { return _splitTitle; }
            set { _splitTitle = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [new window has toolbar].
        /// </summary>
        /// <value><c>true</c> if [new window has toolbar]; otherwise, <c>false</c>.</value>
        [XmlElement("NewWindowHasToolbar")]
        public bool NewWindowHasToolbar
        {
            get { return _newWindowHasToolbar; }
            set { _newWindowHasToolbar = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="PageNode"/> is display.
        /// </summary>
        /// <value><c>true</c> if display; otherwise, <c>false</c>.</value>
        [XmlElement("Display")]
        public bool Display
        {
            get { return _display; }
            set { _display = value; }
        }

        /// <summary>
        /// Gets or sets the drop down menu.
        /// </summary>
        /// <value>The drop down menu.</value>
        [XmlElement("DropDownMenu")]
        public string DropDownMenu
        {
            get { return _dropDownMenu; }
            set { _dropDownMenu = value; }
        }

        /// <summary>
        /// Internal field used for serialization of the DropDownSeparator field (a String)
        /// </summary>
        [XmlElement("DropDownSeperator")]
        public string _SerializeOnlyDropDownSeperator
        {
            // The element name keeps the spelling "DropDownSeperator", so existing XML files must
            // use that tag.
            get { return _dropDownSeparator; }
            set { _dropDownSeparator = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="PageNode"/> is persistant.
        /// </summary>
        /// <value><c>true</c> if persistant; otherwise, <c>false</c>.</value>
        [XmlIgnore()]
        public bool Persistant
        {
            get { return (_persistant.HasValue && _persistant.Value); }
            set { _persistant = value; }
        }

        /// <summary>
        /// Internal field used for serialization of the Persistant field (a String)
        /// </summary>
        [XmlElement("Persistant")]
        public string _SerializeOnlyPersistant
        {
            get {
                // An unset value is written as "false". On read, Convert.ToBoolean turns a missing
                // element into an explicit false.
                if (_persistant.HasValue)
                    return _persistant.Value.ToString().ToLower();
                return "false";
            }
            set { Persistant = Convert.ToBoolean(value); }
        }

        /// <summary>
        /// Gets or sets the parent node.
        /// </summary>
        /// <value>The parent node.</value>
        [XmlIgnore()]
        public INode ParentNode
        {
            get { return _parentNode; }
            set { _parentNode = value; }
        }

        /// <summary>
        /// Creates a shallow clone of the current PageNode.
        /// </summary>
        /// <returns></returns>
        public PageNode Clone()
        {
            return Clone(false);
        }

        /// <summary>
        /// Creates a copy of the current PageNode.
        /// </summary>
        /// <param name="isDeepCopy">if set to <c>true</c> creates a copy that clones all child nodes.</param>
        /// <returns></returns>
        public PageNode Clone(bool isDeepCopy)
        {
            // isDeepCopy has no effect here. All settings of this PageNode are copied.
            return new PageNode() { 
                Name = this.Name,
                ToolTip = this.ToolTip,
                Url = this.Url,
                Secure = this.Secure,
                NewWindow = this.NewWindow,
                _newWindowFullScreen = this._newWindowFullScreen,
                LaunchReplace = this.LaunchReplace,
                NewWindowHasToolbar = this.NewWindowHasToolbar,
                _dropDownSeparator = this._dropDownSeparator,
                _persistant = this._persistant,
                CdId = this.CdId,
                Default = this.Default,
                Description = this.Description,
                Display = this.Display,
                DropDownMenu = this.DropDownMenu,
                Enabled = this.Enabled,
                Owner = this.Owner,
                ParentNode = this.ParentNode,
                SplitTitle = this.SplitTitle,
                Visible = this.Visible
            };
        }        
    }
}
