/*
 * Stores role-based access rules as an XML-serializable tree: Permissions holds PermissionGroup
 * entries keyed by RoleId, and each group holds Permission entries keyed by Id. The internal
 * methods on Permissions search that tree with case-sensitive string equality, add entries, remove
 * single entries or whole groups, and list role codes. AddPermission creates the group for an
 * unseen role on first use, so callers need no separate step to register a role. Role ids and item
 * descriptions are written as CDATA through companion properties, while the plain properties are
 * hidden from the serializer.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Midebex.Enterprise.PortalFramework
{
    /// <summary>
    /// One controllable item for a role. Id identifies the item, XPath holds the expression built
    /// by AddPermission, and ControlType keeps the one-letter code that was passed in.
    /// </summary>
    [Serializable]
    [XmlRoot("Permission")]
    public class Permission
    {
        private string _id = string.Empty;

        [XmlElement("CdId")]
        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _itemDescription = string.Empty;

        [XmlIgnore]
        public string ItemDescription
        {
            get { return _itemDescription; }
            set { _itemDescription = value; }
        }

        [XmlElement("ItemDescription")]
        public System.Xml.XmlCDataSection ItemDescriptionCDATA
        {
            // Builds a new CDATA section on every read so the description is written unescaped
            // inside the ItemDescription element. The throwaway XmlDocument only serves to create
            // the node.
            get { return new System.Xml.XmlDocument().CreateCDataSection(this.ItemDescription); }
            // On deserialization the CDATA text is copied back into ItemDescription, which is the
            // property the rest of the code reads.
            set { this.ItemDescription = value.Value; }
        }

        private string _xPath = string.Empty;

        [XmlElement("XPath")]
        public string XPath
        {
            get { return _xPath; }
            set { _xPath = value; }
        }

        private string _controlType = string.Empty;

        [XmlElement("ControlType")]
        public string ControlType
        {
            get { return _controlType; }
            set { _controlType = value; }
        }

    }

    /// <summary>
    /// All permissions granted to one role. RoleId is written only through RoleIdCDATA, so it
    /// appears in XML as a CDATA element.
    /// </summary>
    public class PermissionGroup
    {
        private string _roleId = string.Empty;

        [XmlIgnore]
        public string RoleId
        {
            get { return _roleId; }
            set { _roleId = value; }
        }

        private string _startPageByRole = string.Empty;

        [XmlElement("StartPageByRole")]
        public string StartPageByRole
        {
            get { return _startPageByRole; }
            set { _startPageByRole = value; }
        }

        [XmlElement("RoleId")]
        public System.Xml.XmlCDataSection RoleIdCDATA
        {
            get { return new System.Xml.XmlDocument().CreateCDataSection(this.RoleId); }
            set { this.RoleId = value.Value; }
        }

        private List<Permission> _permissions;

        [XmlElement("Permission")]
        public List<Permission> Permissions
        {
            // The list is created lazily, so callers of Permissions.Add never see null, even after
            // null has been assigned through the setter.
            get
            {
                if (_permissions == null)
                {
                    _permissions = new List<Permission>();
                }
                return _permissions;
            }
            set { _permissions = value; }
        }

    }

    public class Permissions
    {
        private List<PermissionGroup> _permissionGroups;

        [XmlElement("PermissionGroup")]
        public List<PermissionGroup> PermissionGroups
        {
            get
            {
                if (_permissionGroups == null)
                {
                    _permissionGroups = new List<PermissionGroup>();
                }
                return _permissionGroups;
            }
            set { _permissionGroups = value; }
        }

        /// <summary>
        /// Starts with an empty list. The lazy getter gives the same guarantee if the list is later
        /// set to null.
        /// </summary>
        public Permissions()
        {
            this.PermissionGroups = new List<PermissionGroup>();
        }

        internal bool RoleExists(string roleId)
        {
            foreach (PermissionGroup group in this.PermissionGroups)
            {
                if (group.RoleId == roleId)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Finds the group for roleId and then scans its permissions for CdID. The loop has no
        /// break, so it keeps the last group whose RoleId matches; with duplicate role ids only
        /// that last group is searched. Returns false when the role is absent.
        /// </summary>
        internal bool ItemBelongsToPermissionGroup(string roleId, string CdID)
        {
            PermissionGroup myPermissionGroup = null;
            foreach (PermissionGroup group in this.PermissionGroups)
            {
                if (group.RoleId == roleId)
                {
                    myPermissionGroup = group;
                }
            }

            if (myPermissionGroup != null)
            {
                foreach (Permission perm in myPermissionGroup.Permissions)
                {
                    if (perm.Id == CdID)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        internal void AddPermission(string roleId, string cdId, string itemDescription, string controlType)
        {
            string parentNode = string.Empty;
            // Maps the control-type code to the element name used in the XPath. Any other code
            // leaves parentNode empty, and the empty string is formatted into the expression.
            switch (controlType)
            {
                case "T":
                    parentNode = "Tab";
                    break;
                case "M":
                    parentNode = "Menu";
                    break;
                case "P":
                    parentNode = "Page";
                    break;
                case "B":
                    parentNode = "ToolBar/Icon";
                    break;
            }

            PermissionGroup myPermissionGroup = null;

            // Stops at the first group with this role, unlike the lookups in
            // ItemBelongsToPermissionGroup and RemovePermission.
            foreach (PermissionGroup group in this.PermissionGroups)
            {
                if (group.RoleId == roleId)
                {
                    myPermissionGroup = group;
                    break;
                }
            }

            if (myPermissionGroup == null)
            {
                PermissionGroup permissionGroup = new PermissionGroup();
                permissionGroup.RoleId = roleId;
                Permission perm = new Permission();
                perm.Id = cdId;
                perm.ItemDescription = itemDescription;
                // For controlType "M" and cdId "42", this gives //Menu[CdId =
                // '42']/Visible/textNode().
                perm.XPath = String.Format("//{0}[CdId = '{1}']/Visible/textNode()", parentNode, cdId);
                perm.ControlType = controlType;

                permissionGroup.Permissions.Add(perm);
                this.PermissionGroups.Add(permissionGroup);
            }
            else
            {
                // If an entry with the same Id already exists, it is kept unchanged; its
                // description, control type and XPath are not updated.
                bool alreadyExists = false;

                foreach (Permission perm in myPermissionGroup.Permissions)
                {
                    if (perm.Id == cdId)
                    {
                        alreadyExists = true;
                        break;
                    }
                }

                if (!alreadyExists)
                {
                    Permission perm = new Permission();
                    perm.Id = cdId;
                    perm.ItemDescription = itemDescription;
                    perm.XPath = String.Format("//{0}[CdId = '{1}']/Visible/textNode()", parentNode, cdId);
                    perm.ControlType = controlType;

                    myPermissionGroup.Permissions.Add(perm);
                }
            }
        }

        /// <summary>
        /// Removes the first group with this role id. Returns false when no group matches,
        /// otherwise the result of List.Remove.
        /// </summary>
        internal bool RemovePermissionGroup(string roleId)
        {
            bool retVal = false;
            PermissionGroup myPermissionGroup = null;
            foreach (PermissionGroup group in this.PermissionGroups)
            {
                if (group.RoleId == roleId)
                {
                    myPermissionGroup = group;
                    break;
                }
            }
            if (myPermissionGroup != null)
            {
                retVal = this.PermissionGroups.Remove(myPermissionGroup);
            }

            return retVal;
        }

        /// <summary>
        /// Looks up the last group matching roleId, then removes the first permission whose Id is
        /// cdId. Returns true only when a removal happened.
        /// </summary>
        internal bool RemovePermission(string roleId, string cdId)
        {
            bool retVal = false;

            PermissionGroup myPermissionGroup = null;

            foreach (PermissionGroup group in this.PermissionGroups)
            {
                if (group.RoleId == roleId)
                {
                    myPermissionGroup = group;
                }
            }

            if (myPermissionGroup != null)
            {
                Permission myPermission = null;

                foreach (Permission perm in myPermissionGroup.Permissions)
                {
                    if (perm.Id == cdId)
                    {
                        myPermission = perm;
                        break;
                    }
                }

                if (myPermission != null)
                {
                    retVal = myPermissionGroup.Permissions.Remove(myPermission);
                }
            }
            return retVal;
        }


        /// <summary>
        /// Returns the role ids in list order, including duplicate or empty ones as stored. The new
        /// list belongs to the caller, so changing it does not alter the groups.
        /// </summary>
        internal List<string> GetRoleCodes()
        {
            List<string> retVal = new List<string>();
            foreach (PermissionGroup group in this.PermissionGroups)
            {
                retVal.Add(group.RoleId);
            }
            return retVal;
        }

    }
}
