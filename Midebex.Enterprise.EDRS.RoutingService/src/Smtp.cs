/*
 * Holds the mail settings for one SMTP routing request as a property bag with no behaviour of its
 * own, each field read and written through a matching public property. ComVisible(false) keeps the
 * class off the COM surface. The XmlIgnore markers leave bodyIsXML and IsSecure out when an
 * XmlSerializer writes the object, so those two flags exist only in memory.
 */
namespace Midebex.Enterprise.EDRS.RoutingService {
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.Xml;
    using System.Xml.Schema;
    using Midebex.Enterprise.EDRS.RoutingService.edrsWS;
    
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class Smtp {
        
        /// <summary>
        /// Free-form string; both constructors set it to "Ignore", and nothing in this class checks
        /// or limits other values.
        /// </summary>
        private string actionField;
        
        /// <summary>
        /// Always assigned by a constructor: true from the parameterless one, the caller's choice
        /// from the other.
        /// </summary>
        private bool includeAttachmentsInPayloadField;
        
        /// <summary>
        /// Stays null until assigned, since neither constructor creates an array, so readers must
        /// allow for null.
        /// </summary>
        private Attachment[] attachmentsField;
        
        private string mailHeaderField;
        
        private string mailCcField;
        
        private string mailBccField;
        
        private string mailToField;
        
        private string mailBodyField;
        
        private string mailFromField;
        
        private string mailSubjectField;
        
        /// <summary>
        /// Set by neither constructor, so it keeps the enum's zero value, MailPriority.Normal,
        /// until assigned.
        /// </summary>
        private System.Net.Mail.MailPriority mailPriorityField;
        
        /// <summary>
        /// Serialized with the object, unlike the IsSecure flag below, which is dropped from XML.
        /// </summary>
        private string secureEmailField;
        
        private bool bodyIsXMLField;
        
        private bool isSecureField;
        
        public Smtp() 
        {
            // Parameterless construction, which XmlSerializer uses when reading the object back,
            // yields attachments included and action "Ignore".
            this.IncludeAttachmentsInPayload = true;
            this.Action = "Ignore";
        }
        
        /// <summary>
        /// Lets a caller turn attachments off in the payload while keeping the same "Ignore" action
        /// default.
        /// </summary>
        public Smtp(bool includeAttachmentsInPayload) 
        {
            this.Action = "Ignore";
            this.IncludeAttachmentsInPayload = includeAttachmentsInPayload;
        }
        
        public string Action {
            get {
                return this.actionField;
            }
            set {
                this.actionField = value;
            }
        }
        
        public bool IncludeAttachmentsInPayload {
            get {
                return this.includeAttachmentsInPayloadField;
            }
            set {
                this.includeAttachmentsInPayloadField = value;
            }
        }
        
        /// <summary>
        /// Stores and returns the caller's array reference itself, so changes to its elements after
        /// assignment show through this property.
        /// </summary>
        public Attachment[] Attachments {
            get {
                return this.attachmentsField;
            }
            set {
                this.attachmentsField = value;
            }
        }
        
        public string MailHeader {
            get {
                return this.mailHeaderField;
            }
            set {
                this.mailHeaderField = value;
            }
        }
        
        public string MailCc {
            get {
                return this.mailCcField;
            }
            set {
                this.mailCcField = value;
            }
        }
        
        public string MailBcc {
            get {
                return this.mailBccField;
            }
            set {
                this.mailBccField = value;
            }
        }
        
        public string MailTo {
            get {
                return this.mailToField;
            }
            set {
                this.mailToField = value;
            }
        }
        
        public string MailBody {
            get {
                return this.mailBodyField;
            }
            set {
                this.mailBodyField = value;
            }
        }
        
        public string MailFrom {
            get {
                return this.mailFromField;
            }
            set {
                this.mailFromField = value;
            }
        }
        
        public string MailSubject {
            get {
                return this.mailSubjectField;
            }
            set {
                this.mailSubjectField = value;
            }
        }
        
        public System.Net.Mail.MailPriority MailPriority {
            get {
                return this.mailPriorityField;
            }
            set {
                this.mailPriorityField = value;
            }
        }
        
        public string SecureEmail {
            get {
                return this.secureEmailField;
            }
            set {
                this.secureEmailField = value;
            }
        }
        
        /// <summary>
        /// XmlIgnore keeps this flag out of XML, so after a serialize and deserialize round trip it
        /// reads false whatever it held before.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool bodyIsXML {
            get {
                return this.bodyIsXMLField;
            }
            set {
                this.bodyIsXMLField = value;
            }
        }
        
        /// <summary>
        /// Also ignored by XmlSerializer: a deserialized instance reads false here, while
        /// SecureEmail survives the round trip.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsSecure {
            get {
                return this.isSecureField;
            }
            set {
                this.isSecureField = value;
            }
        }
    }
}
