/*
 * Collects the settings for creating a portal and exposes them to COM through INewPortalDTO, using
 * ClassInterface(None) and a fixed Guid. Each property is a direct get/set over one private field.
 * The class does no validation, conversion or cross-checking between related values. Text settings
 * are held as strings and option switches as booleans.
 */
using System.Runtime.InteropServices;

namespace Midebex.Enterprise.PortalFramework
{  
    /// <summary>
    /// Holds the NewPortalDTO Class, implements INewPortalDTO.
    /// </summary>
    [Guid("4827ABCD-9C34-463a-BC35-240B47A90982"), ClassInterface(ClassInterfaceType.None)]

    public class NewPortalDTO: INewPortalDTO
    {
        /// <summary>
        /// Held as a string even though it names a count; nothing here parses it or checks its
        /// range, so a value such as abc is stored unchanged.
        /// </summary>
        string _txtMaxSubPortals;
        string _txtDefaultPage;
        string _txtThemeTitle;
        string _txtPortalDisplayName;
        string _txtPortalName;
        /// <summary>
        /// Like every bool field here, starts false, so each option is off until set.
        /// </summary>
        bool _chkSubOpenFull;
        bool _chkSubPortal;
        string _txtContainers;
        string _txtSubPortalFileName;
        string _txtParentPortal;
        /// <summary>
        /// Like every string field here, starts null until set.
        /// </summary>
        string _txtRoleCode;
        bool _chkOverrideRoleCode;
        bool _chkUserProfiles;
        bool _chkLockNavigation;
        bool _chkMultipleDomains;
        bool _chkSaveLogonData;
        bool _chkLDAP;
        /// <summary>
        /// Leaves all fields at their type defaults: strings null and flags false.
        /// </summary>
        public NewPortalDTO()
        {

        }
        #region INewPortalDTO Members

        public string MaxSubPortals
        {
            get
            {
                return _txtMaxSubPortals;
            }
            set
            {
                _txtMaxSubPortals = value;
            }
        }

        public string DefaultPage
        {
            get
            {
                return _txtDefaultPage;
            }
            set
            {
                _txtDefaultPage = value;
            }
        }

        public string ThemeTitle
        {
            get
            {
                return _txtThemeTitle;
            }
            set
            {
                _txtThemeTitle = value;
            }
        }

        public string PortalDisplayName
        {
            get
            {
                return _txtPortalDisplayName;
            }
            set
            {
                _txtPortalDisplayName = value;
            }
        }

        /// <summary>
        /// PortalName and PortalDisplayName are separate fields; neither is derived from the other
        /// when left unset.
        /// </summary>
        public string PortalName
        {
            get
            {
                return _txtPortalName;
            }
            set
            {
                _txtPortalName = value;
            }
        }

        /// <summary>
        /// SubOpenFull is independent of SubPortal; either can be true while the other is false.
        /// </summary>
        public bool SubOpenFull
        {
            get
            {
                return _chkSubOpenFull;
            }
            set
            {
                _chkSubOpenFull = value;
            }
        }

        /// <summary>
        /// SubPortal and ParentPortal are independent: setting one neither requires nor changes the
        /// other.
        /// </summary>
        public bool SubPortal
        {
            get
            {
                return _chkSubPortal;
            }
            set
            {
                _chkSubPortal = value;
            }
        }

        /// <summary>
        /// Stored as a single string; any list format inside it is not interpreted here.
        /// </summary>
        public string Containers
        {
            get
            {
                return _txtContainers;
            }
            set
            {
                _txtContainers = value;
            }
        }

        /// <summary>
        /// SubPortalFileName is not checked against SubPortal or for path characters; any string is
        /// kept.
        /// </summary>
        public string SubPortalFileName
        {
            get
            {
                return _txtSubPortalFileName;
            }
            set
            {
                _txtSubPortalFileName = value;
            }
        }

        public string ParentPortal
        {
            get
            {
                return _txtParentPortal;
            }
            set
            {
                _txtParentPortal = value;
            }
        }

        /// <summary>
        /// RoleCode and OverrideRoleCode are stored separately; the flag does not change what this
        /// getter returns.
        /// </summary>
        public string RoleCode
        {
            get
            {
                return _txtRoleCode;
            }
            set
            {
                _txtRoleCode = value;
            }
        }

        public bool OverrideRoleCode
        {
            get
            {
                return _chkOverrideRoleCode;
            }
            set
            {
                _chkOverrideRoleCode = value;
            }
        }

        public bool UserProfiles
        {
            get
            {
                return _chkUserProfiles;
            }
            set
            {
                _chkUserProfiles = value;
            }
        }

        public bool LockNavigation
        {
            get
            {
                return _chkLockNavigation;
            }
            set
            {
                _chkLockNavigation = value;
            }
        }

        public bool MultipleDomains
        {
            get
            {
                return _chkMultipleDomains;
            }
            set
            {
                _chkMultipleDomains = value;
            }
        }

        public bool SaveLogonData
        {
            get
            {
                return _chkSaveLogonData;
            }
            set
            {
                _chkSaveLogonData = value;
            }
        }

        /// <summary>
        /// Ldap reads and writes _chkLDAP; the difference in casing between the two names has no
        /// effect.
        /// </summary>
        public bool Ldap
        {
            get
            {
                return _chkLDAP;
            }
            set
            {
                _chkLDAP = value;
            }
        }

        #endregion
    }
}
