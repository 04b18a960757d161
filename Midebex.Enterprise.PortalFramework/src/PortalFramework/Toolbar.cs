/*
 * Models the portal toolbar as XmlSerializer maps it: a Logoff element, three string flags
 * defaulting to "false", and one Icon element per toolbar icon. Icons are found, updated and
 * removed by CdId. GetToolbarIconsByRole filters them through a role's permission group, matching
 * Permission.Id against CdId.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Midebex.Enterprise.PortalFramework
{
    [Serializable]
    [XmlRoot("ToolBar")]
    public class Toolbar
    {
        
        private Logoff _logoff;

        /// <summary>
        /// Created on demand, so a Logoff element is always written, even when never configured.
        /// </summary>
        [XmlElement("Logoff", IsNullable = false)]
        public Logoff Logoff
        {
            get
            {
                if (_logoff == null)
                {
                    _logoff = new Logoff();
                }

                return _logoff;
            }

            set { _logoff = value; }
        }
        
        private string _print = "false";
        [XmlElement("Print", IsNullable = false)]
        public string Print
        {
            get { return _print; }
            set { _print = value; }
        }

        private string _bookmark = "false";
        [XmlElement("Bookmark", IsNullable = false)]
        public string Bookmark
        {
            get { return _bookmark; }
            set { _bookmark = value; }
        }

        private string _rolebase = "false";
        [XmlElement("rolebase", IsNullable = false)]
        public string Rolebase
        {
            get { return _rolebase; }
            set { _rolebase = value; }
        }

        private List<ToolbarIcon> _toolbarIcons;

        /// <summary>
        /// Written as repeated Icon elements with no wrapping element. The getter never returns
        /// null; after a null is assigned, the next read replaces it with an empty list.
        /// </summary>
        [XmlElement("Icon")]
        public List<ToolbarIcon> ToolbarIcons
        {
            get
            {
                if (_toolbarIcons == null)
                {
                    _toolbarIcons = new List<ToolbarIcon>();
                }

                return _toolbarIcons;
            }

            set { _toolbarIcons = value; }
        }

        /// <summary>
        /// Removes only the first icon with the given CdId and reports whether one was found.
        /// Returning right after Remove matters: continuing the foreach over a changed list would
        /// throw InvalidOperationException.
        /// </summary>
        public bool DeleteIcon(string key)
        {
            foreach (ToolbarIcon selectedIcons in this.ToolbarIcons)
            {
                if (selectedIcons.CdId == key)
                {
                    this.ToolbarIcons.Remove(selectedIcons);
                    return true;
                }
            }
            return false;
        }

        internal List<string> GetIconNames()
        {
            // Names come in list order, with duplicates and nulls kept; the result is a new list,
            // so changing it leaves the icons untouched.
            List<string> arrIconNames = new List<string>();
            
            if (this.ToolbarIcons != null)
            {
                foreach (ToolbarIcon ti in this.ToolbarIcons)
                {
                    arrIconNames.Add(ti.Name);
                }
            }

            return arrIconNames;

        }

        internal ToolbarIcon GetToolbarIcon(string key)
        {
            // Returns the first icon whose CdId matches, or null when none does.
            foreach (ToolbarIcon ti in this.ToolbarIcons)
            {
                if (ti.CdId == key)
                {
                    return ti;
                }
            }
            return null;
        }

        internal List<ToolbarIcon> GetToolbarIconsByRole(List<PermissionGroup> permGroups, string role)
        {
            if (this.ToolbarIcons == null)
            {
                return null;
            }

            List<ToolbarIcon> tis = new List<ToolbarIcon>();
            PermissionGroup theSelectedPermGroup = null;

            // There is no break, so if several groups share the role, the last one wins. When none
            // matches, the method returns an empty list.
            foreach (PermissionGroup pg in permGroups)
            {
                if (pg.RoleId == role)
                {
                    theSelectedPermGroup = pg;
                }
            }

            foreach (ToolbarIcon ti in this.ToolbarIcons)
            {
                if (theSelectedPermGroup != null)
                {
                    // An icon is added once per matching permission, so two permissions with the
                    // same Id list it twice. The result follows the order of ToolbarIcons.
                    foreach (Permission p in theSelectedPermGroup.Permissions)
                    {
                        if (p.Id == ti.CdId)
                        {
                            tis.Add(ti);
                        }
                    }
                }
            }
            
            return tis;
        }

        internal void UpdateIcon(ToolbarIcon update)
        {
            

            // Copies every field onto each icon with the same CdId. With no match nothing happens,
            // and update is not added.
            foreach (ToolbarIcon selectedicon in this.ToolbarIcons)
            {
                if (selectedicon.CdId == update.CdId)
                {
                    selectedicon.Name = update.Name;
                    selectedicon.ImageUrl = update.ImageUrl;
                    selectedicon.CdId = update.CdId;
                    selectedicon.NewWindow = update.NewWindow;
                    selectedicon.NewWindowHasToolbar = update.NewWindowHasToolbar;
                    selectedicon.Tooltip = update.Tooltip;
                    selectedicon.OnClick = update.OnClick;
                }
            }
        }

        internal void ClearIcons()
        {
            // Replaces the list rather than clearing it, so a list obtained earlier from
            // ToolbarIcons still holds the old icons.
            this.ToolbarIcons = new List<ToolbarIcon>();
        }
    }
}
