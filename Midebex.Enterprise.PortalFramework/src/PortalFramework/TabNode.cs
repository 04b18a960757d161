using Midebex.Enterprise.PortalFramework.Fragments;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Midebex.Enterprise.PortalFramework
{
    /// <summary>
    /// Represents a single Tab in the Client Desktop
    /// </summary>
    [XmlRoot("Tab")]
	[Serializable()]
	public class TabNode : PortalFramework.Node, PortalFramework.INode
	{
        /// <summary>
        /// Backing store for the Name of this tab<see cref="Name"/>
        /// </summary>
        private string _name = "New Tab";

        /// <summary>
        /// public override Name to Property Wrapper <see cref="_name"/>
        /// </summary>
        [XmlIgnore]
        public override string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }

        /// <summary>
        /// Used to explicitly tell the XmlSerializer to CDATA wrap property Name <see cref="Name"/>
        /// </summary>
        [XmlElement("Name")]
        public System.Xml.XmlNode _SerializeOnlyName
        {
            get
            {
                // CDATA is used only when the helper reports characters that need wrapping;
                // otherwise a plain text node is written, so ordinary names stay readable in the
                // XML.
                if (PDFUtility.ContainsCharactersRequiringWrapping(this.Name))
                {
                    // A throwaway XmlDocument is created on every read only to act as a node
                    // factory; the node is not kept or attached anywhere.
                    return new System.Xml.XmlDocument().CreateCDataSection(this.Name);
                }
                else
                {
                    return new System.Xml.XmlDocument().CreateTextNode(this.Name);
                }
            }
            // A missing element leaves the default "New Tab" in place; the Value of either a text
            // or a CDATA node gives back the unwrapped string.
            set { if (value != null) this.Name = value.Value; }
        }

        /// <summary>
        /// Backing store for the Description of this tab<see cref="Description"/>
        /// </summary>
        private string _description = "New Tab";

        /// <summary>
        /// Public Description to Property Wrapper <see cref="_description"/>
        /// </summary>
        [XmlIgnore]
        public override string Description
        {
            get { return this._description; }
            set { this._description = value; }
        }

        /// <summary>
        /// Used to explicitly tell the XmlSerializer to CDATA wrap property Description <see cref="Description"/>
        /// </summary>
        [XmlElement("Description")]
        public System.Xml.XmlNode _SerializeOnlyDescription
        {
            get
            {
                if (PDFUtility.ContainsCharactersRequiringWrapping(this.Description))
                {
                    return new System.Xml.XmlDocument().CreateCDataSection(this.Description);
                }
                else
                {
                    return new System.Xml.XmlDocument().CreateTextNode(this.Description);
                }
            }
            // As with Name, a null node keeps the current description, which defaults to "New Tab"
            // rather than to the tab's name.
            set { if (value != null) this.Description = value.Value; }
        }

        /// <summary>
        /// Backing store for the StartPage of this tab<see cref="StartPage"/>
        /// </summary>
        private string _startPage = String.Empty;

        /// <summary>
        /// Public StartPage Property Wrapper <see cref="_startPage"/>
        /// </summary>
        [XmlIgnore]
        public string StartPage
        {
            get { return this._startPage; }
            set { this._startPage = value; }
        }

        /// <summary>
        /// Used to explicitly tell the XmlSerializer to CDATA wrap property StartPage <see cref="StartPage"/>
        /// </summary>
        [XmlElement("StartPage", IsNullable = false)]
        public System.Xml.XmlNode _SerializeOnlyStartPage
        {
            get
            {
                // A null StartPage returns null, and with IsNullable false the serializer then
                // leaves out the StartPage element entirely instead of writing xsi:nil.
                if (this.StartPage != null)
                {
                    if (PDFUtility.ContainsCharactersRequiringWrapping(this.StartPage))
                    {
                        return new System.Xml.XmlDocument().CreateCDataSection(this.StartPage);
                    }
                    else
                    {
                        return new System.Xml.XmlDocument().CreateTextNode(this.StartPage);
                    }
                }
                return null;
            }
            set { if (value != null) this.StartPage = value.Value; }
        }

        /// <summary>
        /// private Backing Store for StartPageByRoles property
        /// </summary>
        private StartPageByRolesFragment _startPageByRoles;
        
        /// <summary>
        /// Public property for StartPageByRoles <see cref="_startPageByRoles"/>
        /// </summary>
        [XmlIgnore]
        public StartPageByRolesFragment StartPageByRoles
        {
            get
            {
                if (this._startPageByRoles == null)
                {
                    this._startPageByRoles = new StartPageByRolesFragment();
                }
                return this._startPageByRoles;
            }
            set { this._startPageByRoles = value; }
        }

        /// <summary>
        /// Used to tell the XmlSerializer how to serialize the StartPageByRoles property.
        /// </summary>
        [XmlElement("StartPageByRoles")]
        public StartPageByRolesFragment _SerializeOnlyStartPageByRoles
        {
            // The getter reads the field, not the lazy property, so an untouched tab writes no
            // StartPageByRoles element; reading the public property first creates an empty
            // fragment, which is then serialized.
            get { return this._startPageByRoles; }
            set { this.StartPageByRoles = value; }
        }

        /// <summary>
        /// private IncludeFile backing store for Tab
        /// </summary>
        private Midebex.Enterprise.PortalFramework.Fragments.IncludeFileFragment _includeFile;

        /// <summary>
        /// Unlike StartPageByRoles, this getter creates the fragment on demand, so an IncludeFile
        /// element is always written, even when empty.
        /// </summary>
        [XmlElement("IncludeFile")]
        public Midebex.Enterprise.PortalFramework.Fragments.IncludeFileFragment IncludeFile
        {
            get
            {
                if (this._includeFile == null)
                {
                    this._includeFile = new Midebex.Enterprise.PortalFramework.Fragments.IncludeFileFragment();
                }
                return this._includeFile;
            }
            set { this._includeFile = value; }
        }

        /// <summary>
        /// Normalizes the Tabs Name to Serialize to the Id Field.
        /// </summary>
        [XmlElement("Id")]
		public System.Xml.XmlNode _SerializeOnlyId
		{
			get
			{
                // The Id is derived from Name with a "tab" prefix on every read, so renaming the
                // tab changes its serialized Id.
                PDFUtility o = new PDFUtility();
                var normalizedName = o.NormalizeName("tab" + Name);
                if (PDFUtility.ContainsCharactersRequiringWrapping(normalizedName))
                {
                    return new System.Xml.XmlDocument().CreateCDataSection(normalizedName);
                }
                else
                {
                    return new System.Xml.XmlDocument().CreateTextNode(normalizedName);
                }
			}
			// The setter ignores incoming values, so an Id read from XML is discarded and always
			// recomputed from Name.
			set
			{ }
		}

        /// <summary>
        /// <see cref="CdId"/>
        /// </summary>
        private string _cdId = GUIDUtils.GUIDTo36ByteString();

        /// <summary>
        /// Public override to property wrapper for CDID <see cref="_cdId"/>
        /// </summary>
        [XmlElement("CdId")]
        public override string CdId
        {
            get { return this._cdId; }
            set { this._cdId = value; }
        }

        /// <summary>
        /// Backing store for the visibility of this tab<see cref="Visible"/>
        /// </summary>
        private Boolean? _visible = null;

        /// <summary>
        /// Public Visible to Property Wrapper <see cref="_visible"/>
        /// </summary>
        [XmlIgnore]
        public Boolean? Visible
        {
            get { return this._visible; }
            set { this._visible = value; }
        }

        /// <summary>
        /// Used to explicitly tell the XmlSerializer to output property Visible, setting it to false when it is null <see cref="Visible"/>
        /// </summary>
        [XmlElement("Visible", IsNullable = false)]
        public String _serializableVisible
        {
            get
            {
                // Reading this property during serialization writes false back into Visible, so a
                // tab that was never set becomes explicitly not visible after it is saved.
                if (this.Visible == null)
                {
                    this.Visible = false;
                }
                // Boolean.ToString gives "True" or "False"; lower-casing yields "true" or "false",
                // matching the xs:boolean form.
                return this.Visible.ToString().ToLower();
            }
            set
            {
                if (value != null)
                {
                    // Convert.ToBoolean accepts only "true" or "false" (case-insensitive, ignoring
                    // surrounding spaces); "1", "0" or an empty string throw a FormatException.
                    this.Visible = Convert.ToBoolean(value.ToLower());
                }
            }
        }



        /// <summary>
        /// Backing store for the enabled state of this tab<see cref="Enabled"/>
        /// </summary>
        private Boolean? _enabled = null;

        /// <summary>
        /// Public Property for Enabled <see cref="_enabled"/>
        /// </summary>
        [XmlIgnore]
        public Boolean? Enabled
        {
            get { return this._enabled; }
            set { this._enabled = value; }
        }

        /// <summary>
        /// Used to Explicitly Serialize the Property <see cref="Enabled"/>
        /// </summary>
        [XmlElement("Enabled", IsNullable = false)]
        public String SerializableEnabled
        {
            get
            {
                // Unlike Visible, a null Enabled is written as "false" without changing the
                // property, so it stays null in memory.
                if (this.Enabled == null)
                {
                    return "false";
                }
                return this.Enabled.ToString().ToLower();
            }
            set
            {
                if (!String.IsNullOrEmpty(value))
                {
                    // An empty or missing value keeps the current state instead of throwing in
                    // Convert.ToBoolean.
                    this.Enabled = Convert.ToBoolean(value);
                }
            } 
        }

        private bool _default;


        [XmlIgnore]
        public override bool Default
        {
            get { return this._default; }
            set { this._default = value; }
        }

        [XmlElement("Default", IsNullable = false)]
        public String SerializableDefault
        {
            // Default is a plain bool, so this element is always written as "true" or "false".
            get { return this.Default.ToString().ToLower(); }
            set
            {
                if (!String.IsNullOrEmpty(value))
                {
                    this.Default = Convert.ToBoolean(value);
                }
            }
        }


        private string _owner;
        [XmlElement("Owner", IsNullable = false)]
        public string Owner
        {
            get { return this._owner; }
            set { this._owner = value; }
        }

        /// <summary>
        /// <see cref="SplitTitle"/>
        /// </summary>
        private Boolean? _splitTitle = null;

        [XmlIgnore]
        public Boolean? SplitTitle
        {
            get { return this._splitTitle; }
            set { this._splitTitle = value; }
        }

        /// <summary>
        /// Used to explicitly tell the XmlSerializer to NOT output property SplitTitle when its null <see cref="SplitTitle"/>
        /// </summary>
        [XmlElement("SplitTitle", IsNullable = false), ]
        public String SerializableSplitTitle
        {
            get
            {
                // Returning null makes the serializer leave out the SplitTitle element, so a null
                // value round-trips as null.
                if (this.SplitTitle == null)
                {
                    return null;
                }
                return this.SplitTitle.ToString().ToLower();
            }
            // Convert.ToBoolean returns false for a null string, so a null value here sets
            // SplitTitle to false rather than leaving it null; an empty string throws.
            set {this.SplitTitle = Convert.ToBoolean(value);}
        }

        private Boolean? _display = null;

        [XmlIgnore]
        public Boolean? Display
        {
            get { return this._display; }
            set { this._display = value; }
        }

        [XmlElement("Display")]
        public string _SerializeOnlyDisplay
        {
            get
            {
                // Writes "false" when Display is null without changing the field, and reads and
                // writes the field directly, so the Display property's accessors are not involved.
                if (Display.HasValue)
                    return this._display.ToString().ToLower();
                else
                    return "false";
            }
            set
            {
                if (!String.IsNullOrEmpty(value))
                {
                    this._display = Convert.ToBoolean(value);
                }
            }
        }

        /// <summary>
        /// Backing store for the MenuImageBlock<see cref="MenuImageBlock"/>
        /// </summary>
        private string _menuImageBlock = String.Empty;

        /// <summary>
        /// Public property for the MenuImageBlock<see cref="_menuImageBlock"/>
        /// </summary>
        [XmlIgnore]
        public string MenuImageBlock
        {
            get { return this._menuImageBlock; }
            set { this._menuImageBlock = value; }
        }

        /// <summary>
        /// Used to explicitly tell the XmlSerializer to CDATA wrap property MenuImageBlock <see cref="MenuImageBlock"/>
        /// </summary>
        [XmlElement("MenuImageBlock", IsNullable = false)]
        public System.Xml.XmlNode _SerializeOnlyMenuImageBlock
        {
            get
            {
                // A null MenuImageBlock leaves the element out; the default empty string is still
                // written as an empty element.
                if (this.MenuImageBlock != null)
                {
                    if (PDFUtility.ContainsCharactersRequiringWrapping(this.MenuImageBlock))
                    {
                        return new System.Xml.XmlDocument().CreateCDataSection(this.MenuImageBlock);
                    }
                    else
                    {
                        return new System.Xml.XmlDocument().CreateTextNode(this.MenuImageBlock);
                    }
                }
                return null;
            }
            set { if (value != null) this.MenuImageBlock = value.Value; }
        }

        private List<Node> _childNodes;

        /// <summary>
        /// The element name chosen when reading decides the concrete type created: FiletoAdd gives
        /// ExNode, Page gives PageNode and Menu gives MenuNode. A Node of any other type cannot be
        /// serialized.
        /// </summary>
        [XmlElement(ElementName = "FiletoAdd", Type = typeof(ExNode))]
		[XmlElement(ElementName = "Page", Type = typeof(PageNode))]
        [XmlElement(ElementName = "Menu", Type = typeof(MenuNode))]
        public List<Node> ChildNodes
        {
            get
            {
                if (this._childNodes == null)
                {
                    this._childNodes = new List<Node>();
                }
                return this._childNodes;
            }
            set { this._childNodes = value; }
        }
	}
}
