/*
 * Describes a message recipient and its attached files: Recipient holds an ID, optional name/value
 * pairs and an array of RecipientAttachment objects, each naming an existing file with its own
 * name/value pairs. Constructors check their required argument, while parameterless constructors
 * and setters skip every check.
 */
using System;
using System.IO;


namespace Midebex.Enterprise.EDRS.RoutingService
{
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class Recipient
    {
        string _id = null;
        bool _includeAttachmentsInPayload = false;
        RecipientAttachment[] _attachments = null;
        NameValue[] _nameValues = null;

        #region Constructors
        /// <summary>
        /// Attachments are included in the payload by default; ID, NameValues and Attachments stay
        /// null until set.
        /// </summary>
        public Recipient()
        {
            this.IncludeAttachmentsInPayload = true;
        }

        /// <summary>
        /// The shorter constructors chain to the three-argument one, defaulting
        /// includeAttachmentsInPayload to true and nameVal to null.
        /// </summary>
        public Recipient(string Recipient)
            : this(Recipient, true, null)
        {
        }

        public Recipient(string Recipient, bool includeAttachmentsInPayload)
            : this(Recipient, includeAttachmentsInPayload, null)
        {
        }

        public Recipient(string Recipient, NameValue[] nameVal)
            : this(Recipient, true, nameVal)
        {
        }

        public Recipient(string Recipient, bool includeAttachmentsInPayload, NameValue[] nameVal)
        {
            // The flag ends up holding the caller's argument; an empty ID throws
            // ArgumentNullException just as a null one does.
            this.IncludeAttachmentsInPayload = true;
            if (string.IsNullOrEmpty(Recipient))
            {
                throw new ArgumentNullException("Recipient", "Recipient cannot be null.");
            }
            this.ID = Recipient;
            this.NameValues = nameVal;
            this.IncludeAttachmentsInPayload = includeAttachmentsInPayload;
        }
        #endregion
       
        #region Properties

        public string ID
        {
            get { return this._id; }
            set { this._id = value; }
        }

        public bool IncludeAttachmentsInPayload
        {
            get { return this._includeAttachmentsInPayload; }
            set { this._includeAttachmentsInPayload = value; }
        }

        /// <summary>
        /// No constructor fills this array; callers assign it.
        /// </summary>
        public RecipientAttachment[] Attachments
        {
            get { return this._attachments; }
            set { this._attachments = value; }
        }

        public NameValue[] NameValues
        {
            get { return this._nameValues; }
            set { this._nameValues = value; }
        }
        #endregion Properties
    }

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class RecipientAttachment
    {
        private NameValue[] _nameValues;
        private Guid _id;
        private string _name;
        private string _location;

        public RecipientAttachment()
        {
        }

        public RecipientAttachment(string location)
            : this(location, null)
        {
        }

        public RecipientAttachment(string location, NameValue[] nameVal)
        {
            // The file must exist when the object is built; a file removed later is not noticed
            // here.
            if (string.IsNullOrEmpty(location))
            {
                throw new ArgumentNullException("location", "location cannot be null.");
            }

            if (!System.IO.File.Exists(location))
            {
                throw new FileNotFoundException("file does not exist. " + location);
            }

            // Name is the file name with extension and Location the absolute path, e.g. a relative
            // "docs\a.pdf" resolves against the current directory, with Name "a.pdf".
            FileInfo fi = new FileInfo(location);
            this.Name = fi.Name;
            this.Location = fi.FullName;
            this.NameValues = nameVal;
        }

        public NameValue[] NameValues
        {
            get { return this._nameValues; }
            set { this._nameValues = value; }
        }
        /// <summary>
        /// No constructor sets this, so it stays Guid.Empty until assigned.
        /// </summary>
        public Guid Id
        {
            get { return this._id; }
            set { this._id = value; }
        }
        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }
        public string Location
        {
            get { return this._location; }
            set { this._location = value; }
        }
    }
}
