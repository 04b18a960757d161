/*
 * Holds the editable settings of a frameless portal root container as plain properties backed by
 * private fields. Component-model attributes describe each property for property-grid style
 * editors. The constructor sets fixed starting values, then reads XmlValidation's
 * DefaultValueAttribute through TypeDescriptor so that this property starts at NoValidation.
 * IsNameValid is a separate static check on proposed portal names.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;


namespace Midebex.Enterprise.PortalFramework
{
    /// <summary>
    /// Defines properties for V12FramelessPortalPanel container.
    /// </summary>
    [DefaultProperty("Primary Menu Container Properties")]
    public class V12FramelessPortalRootContainerProperties
    {
        /// <summary>
        /// Construct and initialize defaults
        /// </summary>
        public V12FramelessPortalRootContainerProperties()
        {
            // These go through the property setters, so the backing fields hold these values.
            // DefaultValue attributes only describe defaults to designers and never assign
            // anything themselves.
            Description = "?";
            Name = "Untitled";
            LeftNavWidth = "160";
            BreadCrumbDepth = 5; 
            DefaultLogoHyperlink = "";
            
            // TypeDescriptor.GetProperties(this) returns descriptors for the public properties.
            // The lookup by the string "XmlValidation" must match the property name exactly;
            // otherwise the indexer yields null and reading Attributes throws.
            PropertyDescriptorCollection propertyDescriptorCollection;
            AttributeCollection attributeCollection;
            
            //Declare a variable of the DefaultValueAttribute class.
            DefaultValueAttribute myAttribute;
            
            // Get the collection of properties
            propertyDescriptorCollection =  TypeDescriptor.GetProperties(this);

            // Get the collection of attributes for the property XmlValidation.
            attributeCollection = propertyDescriptorCollection["XmlValidation"].Attributes;
                
            // Get the DefaultValueAttribute for the property.
            myAttribute = (DefaultValueAttribute) attributeCollection[typeof(DefaultValueAttribute)];
           
            // Use the value of the DefaultValueAttribute as the initial value
            XmlValidation = (XML_SourceType)myAttribute.Value;
        }

        #region publish the defined suite of Properties

        [DefaultValue("")]
        [Description("be used to describe or identify portal.")]
        public string Description
        {
            get { return _PortalDescription; }
            set {  _PortalDescription=value; }
        }

        [DefaultValue("")]
        [Description("Unique portal name, should be labelled something meaningful.")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [Description("Pixel width of Left navigation.")]
        [DefaultValue("160")]
        public string LeftNavWidth
        {
            get { return _leftNavWidth; }
            set { _leftNavWidth = value; }
        }

        [DefaultValue("5")]
        [Description("Maximum bread crumbs to display.")]
        public int BreadCrumbDepth
        {
            get { return _breadCrumbDepth; }
            set { _breadCrumbDepth = value; }
        }

        [Description("If set to true then the header will become fixed and the entire body will be scrollable.")]
        [DefaultValue(false)]
        public bool EnableFixedHeaderScrolling
        {
            get { return _enableFixedHeaderScrolling; }
            set { _enableFixedHeaderScrolling = value; }
        }

        [Description("When the banner logo is clicked, navigate here.")]
        [DefaultValue("")]
        public string DefaultLogoHyperlink
        {
            get { return _defaultLogoHyperlink; }
            set { _defaultLogoHyperlink = value; }
        }   
     
        /// <summary>
        /// The attribute holds an enum member, so the constructor's cast back to XML_SourceType
        /// succeeds and gives NoValidation.
        /// </summary>
        [DefaultValue(XML_SourceType.NoValidation)]
        public XML_SourceType XmlValidation
        {
            get { return _xmlValidation; }
            set { _xmlValidation = value; }
        }

        [Description("Choose either centered or fullWidth. ")]
        [DefaultValue("")]
        public displayWidthType displayWidth
        {
            get { return _displayWidth; }
            set { _displayWidth = value; }
        }

        #endregion

        private string _PortalDescription;
        private string _name;
        private string _leftNavWidth;
        private int _breadCrumbDepth;
        /// <summary>
        /// The constructor never assigns this field, so it starts false.
        /// </summary>
        private bool _enableFixedHeaderScrolling;
        private string _defaultLogoHyperlink;
        private XML_SourceType _xmlValidation;
        /// <summary>
        /// The constructor never assigns this field, so it starts as centered, the enum member with
        /// value 0.
        /// </summary>
        private displayWidthType _displayWidth;

        /// <summary>
        /// Returns false for null, and for names that equal "default" or "portalframework" after
        /// trimming and lowercasing. For example, "  Default " becomes "default" and is rejected,
        /// while "default2" passes. Empty or whitespace-only names return true.
        /// </summary>
        public static bool IsNameValid(string name)
        {
            if (name == null)
            {
                return false;
            }

            string trimmedToLower = name.Trim().ToLower();
            string[] invalidNames = new string[] { "default", "portalframework" };

            foreach (string invalidName in invalidNames)
            {
                if (invalidName.Equals(trimmedToLower))
                {
                    return false;
                }
            }

            return true;
        }

        public enum XML_SourceType
        {
            EmdeddedDTD, XSD, NoValidation
        }

        public enum displayWidthType
        {
            centered, fullWidth
        }
    }
}
