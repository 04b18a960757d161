/*
 * Holds the name, start page and operation for a role as a data transfer object that COM can
 * reach, used through INewRoleDTO. Each of the three string properties stores and returns its
 * field with no validation.
 */
using System;
using System.Runtime.InteropServices;
using System.Web;

namespace Midebex.Enterprise.PortalFramework
{
    //NewRoleDTO - New Role DTO Class that implements INewRoleDTO, with three properties.
    [Guid("3058D0AD-3EA5-4b31-B3A1-B7A1D9638BFD"), ClassInterface(ClassInterfaceType.None)]
    public class NewRoleDTO : INewRoleDTO
    {
        string _roleName;
        string _rolestartpage;
        string _operation;
        public NewRoleDTO()
        {

        }
        #region INewRoleDTO Members

        public string RoleName
        {
            get
            {
                return _roleName;
            }
            set
            {
                _roleName = value;
            }
        }

        public string RoleStartPage
        {
            get
            {
                return _rolestartpage;
            }
            set
            {
                _rolestartpage = value;
            }
        }

        /// <summary>
        /// Operation is free text here; no set of allowed values is enforced, and it stays null
        /// until assigned.
        /// </summary>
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
        #endregion
    }
}
