/*
 * Wraps a role as a DisplayItem: the id and name go into inherited fields, and an enable flag is
 * kept alongside them.
 */
using System;

namespace Midebex.Enterprise.PortalFramework
{
    public class RoleItem:DisplayItem
    {
        private bool _enable;

        public RoleItem(int id, String roleName, bool enable)
        {
            _origId = id;
            _displayText = roleName;
            _enable = enable;
        }

        public bool RoleEnable
        {
            get {return _enable;}
            set {_enable = value;}
        }

        /// <summary>
        /// Reads and writes the inherited display text, so RoleName and the base display value are
        /// always the same.
        /// </summary>
        public string RoleName
        {
            get {return _displayText;}
            set {_displayText = value;}
        }
    }
}
