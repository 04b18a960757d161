/*
 * Carries a menu's settings (name, description, flags, operation and role data) as a data transfer
 * object that COM can reach. The Guid fixes its class identity, and ClassInterface(None) means COM
 * clients see it only through IPDMenuPropertiesDTO. Each property just stores and returns its
 * field. SetRoleList lets a caller that holds only an untyped object fill RoleList.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;


namespace Midebex.Enterprise.PortalFramework
{
    // MenuPropertiesDTO - Menu Properties DTO Class that implements IPDMenuPropertiesDTO.
    [Guid("98E36F27-78B4-439c-A906-8054CA859ED3"), ClassInterface(ClassInterfaceType.None)]
    public class MenuPropertiesDTO : IPDMenuPropertiesDTO
    {
        string _menuName;
        string _menuDescription;
        bool _enabled;
        bool _expand;
        bool _display;
        string _operation;

        /// <summary>
        /// A rectangular two-dimensional array; nothing here fixes its dimensions or what each
        /// column holds.
        /// </summary>
        string[,] _roleList;
        /// <summary>
        /// This is a public field and also the backing store of Rtrolelist, so both routes read and
        /// write the same value.
        /// </summary>
        public object _rtrolelist;
        //Added this counstuctor for serialization
        public MenuPropertiesDTO()
        {

        }

        /// <summary>
        /// Casts obj to string[,] and stores it in RoleList; an object of any other type throws
        /// InvalidCastException, while null clears RoleList.
        /// </summary>
        public void SetRoleList(object obj)
        {
            RoleList = (string[,])obj;
        }
        #region IPDMenuPropertiesDTO Members

        
        public string MenuName
        {
            get
            {
                return _menuName;
            }
            set
            {
                _menuName = value;
            }
        }

        
        public string MenuDescription
        {
            get
            {
                return _menuDescription;
            }
            set
            {
                _menuDescription = value;
            }
        }

        
        public bool Enable
        {
            get
            {
                return _enabled;
            }
            set
            {
                _enabled = value;
            }
        }

        
        public bool Expand
        {
            get
            {
                return _expand;
            }
            set
            {
                _expand = value;
            }
        }

        
        public bool Display
        {
            get
            {
                return _display;
            }
            set
            {
                _display = value;
            }
        }

        
        public string Operation
        {
            get
            {
                return _operation;
            }
            set
            {
                _operation = value;
            }
        }

        
        /// <summary>
        /// The getter returns the stored array reference itself, so element changes made through it
        /// are seen by everyone holding this object.
        /// </summary>
        public string[,] RoleList
        {
            get
            {
                return _roleList;
            }
            set
            {
                _roleList = value;
            }
        }

        
        public object Rtrolelist
        {
            get
            {
                return _rtrolelist;
            }
            set
            {
                _rtrolelist = value;
            }
        }

        #endregion
    }
}
