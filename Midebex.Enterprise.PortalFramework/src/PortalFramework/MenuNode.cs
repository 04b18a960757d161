using System;
using System.Xml.Serialization;
using System.Xml;
using System.Collections.Generic;

namespace Midebex.Enterprise.PortalFramework
{
    /// <summary>
    /// Encapsulates the properties and methods of a Navigation Menu
    /// </summary>
    [Serializable()]
    [XmlRoot("Menu")]
    public class MenuNode : Node, INode
    {
        string _name = "New Menu";
        string _description = "New Menu";
        /// <summary>
        /// Every new MenuNode gets a fresh id string. Clone and deserialization overwrite it with
        /// the source's value.
        /// </summary>
        string _cdId = GUIDUtils.GUIDTo36ByteString();
        bool _visible, _default;
        bool _enabled = true;
        /// <summary>
        /// Null means the value was never set. Expanded reads that as false.
        /// </summary>
        bool? _expanded = null;
        string _owner = string.Empty;
        bool _display = true, _splitTitle = false;
        string _dropDownMenu;

        List<Node> _childNodes;
        TabNode _parentNode;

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
            get {
                // PDFUtility.ContainsCharactersRequiringWrapping decides between CDATA and plain
                // text. On read, only the node's Value is taken.
                if (PDFUtility.ContainsCharactersRequiringWrapping(Name))
                    return new XmlDocument().CreateCDataSection(Name);
                else
                    return new XmlDocument().CreateTextNode(Name);
            }
            set {
                if(value != null)
                  Name = value.Value;  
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
                if(value != null)
                    Description = value.Value; 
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

                // The Id is derived and never read back. For a tab named T and a menu named M it
                // is "mnu" + NormalizeName(T) + "_" + NormalizeName(M).
                if (ParentNode != null)
                {
                    string parValue = "mnu" + utils.NormalizeName(ParentNode.Name);
                    id = parValue + "_" + utils.NormalizeName(Name);
                }
                else
                    throw new XmlException("Unable to serialize MenuNode Id - ParentNode is missing");

                //Based on the string, choose a cdata section or a standard text node
                if (PDFUtility.ContainsCharactersRequiringWrapping(id))
                    return new XmlDocument().CreateCDataSection(id);
                else
                    return new XmlDocument().CreateTextNode(id);
            }
            // Incoming Id values are ignored, because the id is always regenerated from the names.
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
        /// Gets or sets a value indicating whether this <see cref="MenuNode"/> is visible.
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
            // Written as lowercase "true" or "false". On read, a missing element leaves Visible
            // false.
            get { return Visible.ToString().ToLower();  }
            set {
                if (value != null)
                    Visible = Convert.ToBoolean(value.ToLower());
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="MenuNode"/> is enabled.
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        [XmlElement("Enabled")]
        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="MenuNode"/> is default.
        /// </summary>
        /// <value><c>true</c> if default; otherwise, <c>false</c>.</value>
        [XmlElement("Default")]
        public override bool Default
        {
            get { return _default; }
            set { _default = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="MenuNode"/> is expanded.
        /// </summary>
        /// <value><c>true</c> if expanded; otherwise, <c>false</c>.</value>
        [XmlIgnore()]
        public bool Expanded
        {
            get { return (_expanded.HasValue && _expanded.Value); }
            set { _expanded = value; }
        }

        /// <summary>
        /// Internal field used for serialization of the Expanded field (a String)
        /// </summary>
        [XmlElement("Expanded")]
        public string _SerializedExpanded
        {
            get {
                // An unset value is written as "false", so after a round trip the null state
                // becomes an explicit false.
                if (_expanded.HasValue)
                    return _expanded.Value.ToString().ToLower();
                else
                    return "false";
            }
            set {
                // An empty or missing element leaves _expanded null. Any other text must parse as
                // a boolean, or Convert.ToBoolean throws.
                if (!string.IsNullOrEmpty(value))
                    _expanded = Convert.ToBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets the owner.
        /// </summary>
        /// <value>The owner.</value>
        [XmlIgnore()]
        public string Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        /// <summary>
        /// Internal field used for serialization of the Owner field (a String)
        /// </summary>
        [XmlElement("Owner")]
        public string _SerializedOwner
        {
            // The serializer escapes the text itself, so it is written and read as given.
            get { return Owner; }
            set { Owner = value; }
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
        /// Gets or sets a value indicating whether this <see cref="MenuNode"/> is display.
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
        /// Gets or sets the child nodes.
        /// </summary>
        /// <value>The child nodes.</value>
        [XmlElement(ElementName = "Menu", Type = typeof(MenuNode))]
        [XmlElement(ElementName = "Page", Type = typeof(PageNode))]
        [XmlElement(ElementName = "FiletoAdd", Type = typeof(ExNode))]
        
        public List<Node> ChildNodes
        {
            get {
                if (_childNodes == null)
                {
                    _childNodes = new List<Node>();
                }
                return _childNodes; 
            }
            set { _childNodes = value; }
        }

        /// <summary>
        /// Gets or sets the parent node.
        /// </summary>
        /// <value>The parent node.</value>
        [XmlIgnore()]
        public TabNode ParentNode
        {
            get { return _parentNode; }
            set { _parentNode = value; }
        }

        /// <summary>
        /// Creates a shallow copy of the current MenuNode.
        /// </summary>
        /// <returns>A shallow copy of the current MenuNode.</returns>
        public MenuNode Clone()
        {
            return Clone(false);
        }

        /// <summary>
        /// Creates a copy of the current MenuNode.
        /// </summary>
        /// <param name="isDeepCopy">if set to <c>true</c> creates a copy that clones all child nodes.</param>
        /// <returns>A copy of the current MenuNode.</returns>
        public MenuNode Clone(bool isDeepCopy)
        {
            MenuNode clone = new MenuNode();

            clone.Name = this.Name;
            clone.CdId = this.CdId;
            clone.Default = this.Default;
            clone.Description = this.Description;
            clone.Display = this.Display;
            clone.DropDownMenu = this.DropDownMenu;
            clone.Enabled = this.Enabled;
            // Copying through the bool property turns an unset Expanded into an explicit false on
            // the clone.
            clone.Expanded = this.Expanded;
            clone.Owner = this.Owner;
            // The clone shares the same TabNode parent reference, so its Id serializes the same as
            // the original's.
            clone.ParentNode = this.ParentNode;
            clone.SplitTitle = this.SplitTitle;
            clone.Visible = this.Visible;

            if (isDeepCopy)
            {
                // A deep copy takes PageNode children as shallow page clones and Menu children as
                // deep menu clones. Other children are added as the same instances.
                foreach (var node in this.ChildNodes)
                {
                    if (node is PageNode)
                        clone.ChildNodes.Add(((PageNode)node).Clone());
                    else if (node is MenuNode)
                        clone.ChildNodes.Add(((MenuNode)node).Clone(true));
                    else
                        clone.ChildNodes.Add(node);
                }
            }
            return clone;
        }
    }
}
