using System;
using System.Xml.Serialization;

namespace Midebex.Enterprise.PortalFramework
{
    /// <summary>
    /// Encapsulates the base properties and methods of a Navigation Node
    /// </summary>
    public class Node : INode
    {
        /// <summary>
        /// In the base class every member is XmlIgnore. Each subclass overrides the members it
        /// serializes and chooses its own element or attribute names.
        /// </summary>
        private string _name = String.Empty;
        private string _description;
        private string _cdId = String.Empty;
        private bool _default;

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [XmlIgnore()]
        public virtual string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        [XmlIgnore()]
        public virtual string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// Gets or sets the cd id.
        /// </summary>
        /// <value>The cd id.</value>
        [XmlIgnore()]
        public virtual string CdId
        {
            get { return _cdId; }
            set { _cdId = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Node"/> is default.
        /// </summary>
        /// <value><c>true</c> if default; otherwise, <c>false</c>.</value>
        [XmlIgnore()]
        public virtual bool Default
        {
            get { return _default; }
            set { _default = value; }
        }
    }
}
