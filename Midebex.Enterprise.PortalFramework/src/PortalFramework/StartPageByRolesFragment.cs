using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Midebex.Enterprise.PortalFramework
{
    /// <summary>
    /// Provides a serialization wrapper for the StartPageByRoles object
    /// </summary>
    [Serializable]
    [XmlRoot("StartPageByRoles")]
    public class StartPageByRolesFragment
    {
        private List<StartPageRole> _roles;

        /// <summary>
        /// Gets or sets the start page roles.
        /// </summary>
        /// <value>The list of start page roles.</value>
        [XmlElement("Role", IsNullable=true)]
        public List<StartPageRole> Roles { 
            get {
                // Created lazily, so Roles is never null. An empty list writes no Role elements.
                if (_roles == null)
                {
                    _roles = new List<StartPageRole>();
                }
                return _roles; 
            }
            set { _roles = value; } 
        }
    }

    /// <summary>
    /// Represents a key value pair used to determine start pages
    /// </summary>
    public class StartPageRole
    {
        private string _roleId = string.Empty;
        private string _startPage = string.Empty;

        /// <summary>
        /// Gets or sets the role id.
        /// </summary>
        /// <value>The role id.</value>
        [XmlAttribute(AttributeName="value")]
        public string RoleId 
        {
            // Each entry is written as a role element with the role id in its value attribute and
            // the start page as its text, for example value="admin" with text "Home.aspx".
            get { return _roleId; }
            set { _roleId = value; }
        }

        /// <summary>
        /// Gets or sets the start page.
        /// </summary>
        /// <value>The start page.</value>
        [XmlText]
        public string StartPage
        {
            get { return _startPage; }
            set { _startPage = value; }
        }
    }
}
