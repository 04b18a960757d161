using System;
using Midebex.Enterprise.ExceptionManagement;
using System.Xml.Serialization;

namespace Midebex.Enterprise.PortalFramework.Fragments
{
    /// <summary>
    /// Serialization wrapper that allows us to control the structure of the PDF
    /// </summary>
    public class PortalDescriptionFragment
    {
        private string _value = string.Empty;
        private bool _isFile;
        private bool _isVirtual;

        /// <summary>
        /// A string look-through field that mirrors the Value field.
        /// NOTE: This gets/sets to the Value field directly.
        /// </summary>
        [XmlIgnore()]
        public string Value {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// A string value that will become the CDATA text used to initialize the Description field.
        /// NOTE: This gets/sets the Value field directly.
        /// </summary>
        [XmlText]
        public string _SerializeDescriptionValue {
            get
            {
                // The chosen form depends on PDFUtility.ContainsCharactersRequiringWrapping. On
                // read, the text is stored in Value unchanged.
                if (PDFUtility.ContainsCharactersRequiringWrapping(Value))
                    return Value;
                else
                    return PDFUtility.WrapCDATAStatic(Value);
            }
            set
            {
                Value = value;
            }
        }   

        /// <summary>
        /// A string value that will indicate what type of source the Value field is referencing
        /// </summary>
        [XmlAttribute("include")]
        public string _SerializeIncludeAttribute {
            get
            {
                // IsFile takes priority over IsVirtual. Returning null leaves the include
                // attribute out entirely.
                if (IsFile)
                    return "file";
                else if (IsVirtual)
                    return "virtual";
                    
                return null;
            }
            // Setting this during deserialization is ignored, so IsFile and IsVirtual always come
            // back false after a read.
            set { //ignore
            }
        }

        /// <summary>
        /// A string value that will indicate whether the Value field is going to be used as an html element or an image
        /// </summary>
        [XmlAttribute("image")]
        public string _SerializeImageAttribute
        {
            get
            {
                // The image flag is written only for inline values. File and virtual sources write
                // an empty string instead.
                if (!IsFile && !IsVirtual)
                {
                    if (IsImage)
                        return "true";
                    else
                        return "false";
                }
                return string.Empty;
            }
            set { //ignore
            }
        }

        /// <summary>
        /// A boolean value that is used to mark that the Value field is a file and not html or an image
        /// </summary>
        [XmlIgnore()]
        public bool IsFile
        {
            get { return _isFile; }
            set { _isFile = value; }
        }    

        /// <summary>
        /// A boolean value that is used to mark that the Value field is a virtual path and not html or an image
        /// </summary>
        [XmlIgnore()]
        public bool IsVirtual
        {
            get { return _isVirtual; }
            set { _isVirtual = value; }
        }

        /// <summary>
        /// A boolean value that indicates whether the value field is an image or html
        /// </summary>
        [XmlIgnore()]
        public bool IsImage {
            get
            {
                if (Value == null)
                    return false;
                // Only a case-sensitive ".gif" substring counts. For example, "logo.gif" is true
                // while "logo.jpeg" is false.
                return !(Value.IndexOf(".gif") == -1);
            }
            // IsImage is always derived from Value. Assigning to it has no effect.
            set { //ignore
            }
        }
    }
}
