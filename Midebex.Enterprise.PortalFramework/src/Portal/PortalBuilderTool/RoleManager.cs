using System;
using System.Collections;
using System.Text;

using Midebex.Enterprise.Portal.Utilities;

namespace Midebex.Enterprise.Portal.PortalBuilderTool {

    /// <summary>
    /// Role Manager to carry-out the tasks associated with available roles and user selected roles
    /// </summary>
    public class RoleManager : ICloneable {

        #region Attributes

        /// <summary>
        /// Invariant: trimmed, non-empty, unique and sorted after every AddRole.
        /// </summary>
        ArrayList _roles;           // collection of System.Strings

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor, to initialize the class with an empty arraylist
        /// </summary>
        public RoleManager() {

            _roles = new ArrayList();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds a new role to the arraylist. Ensures unique set of roles.
        /// </summary>
        /// <param name="role">Role to be added.</param>
        public void AddRole(string role) {

            if (role == null)
                return;

            // Trim after processing
            role = role.Trim();

            if (role.Length == 0)
                return;

            // The duplicate check is case-sensitive, so "Admin" and "admin" are both kept.
            if (_roles.Contains(role) == false) {

                _roles.Add(role);
                _roles.Sort();
            }
        }

        /// <summary>
        /// Removes an existing role
        /// </summary>
        /// <param name="role">Role to be removed</param>
        public void RemoveRole(string role) {

            if (role == null)
                return;

            _roles.Remove(role);
        }

        /// <summary>
        /// Adds a range of roles to the arraylist. Wrapper for AddRole(string).
        /// </summary>
        /// <param name="list">The arraylist containing the roles to be added.</param>
        public void AddRange(ArrayList list) {

            // Throws InvalidCastException if the list holds anything but strings.
            foreach (string str in list)
                AddRole(str);
        }

        /// <summary>
        /// Returns the roles stored in this class.
        /// </summary>
        /// <returns>String containing the list of roles, separated by commas</returns>
        public string GetRolesAsString() {

            return this.ConvertRoleListToStringArray(_roles);
        }

        /// <summary>
        /// Converts an ArrayList of roles into a special 'commas in string' format
        /// </summary>
        /// <param name="roleList">ArrayList of the roles, each item should be of type System.String, most are already sorted</param>
        /// <returns>String of the role list, separated by commas.</returns>
        public string ConvertRoleListToStringArray(ArrayList roleList) {

            // For ["a","b"] this returns "a,b"; an empty list gives "".
            if (roleList == null)
                return "";

            StringBuilder strBldr = new StringBuilder();

            foreach (string role in roleList) {
                strBldr.Append(role);
                strBldr.Append(",");
            }

            // Removing the last occurance of the comma
            string returnString = StringUtility.TrimTrailing(strBldr.ToString(), ",");

            return returnString;
        }

        /// <summary>
        /// Converts a string of roles into an ArrayList
        /// </summary>
        /// <param name="availableRoles">String of roles, separated by commas</param>
        /// <returns>ArrayList of roles, in the special format</returns>
        public ArrayList ConvertRoleStringToRoleList(String availableRoles) {

            // Entries are not trimmed here; AddRole trims them later. Throws on a null string.
            ArrayList returnArrayList = new ArrayList();
            string[] strArrRoles = availableRoles.Split(new Char[] { ',' });

            foreach (string role in strArrRoles) {
                if (role != String.Empty)
                    returnArrayList.Add(role);
            }

            return returnArrayList;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the count of roles.
        /// </summary>
        public int Count { get { return _roles.Count; } }

        /// <summary>
        /// Returns the collection of roles.
        /// </summary>
        public ArrayList Roles { get { return _roles; } }

        /// <summary>
        /// Returns the first role.
        /// </summary>
        public String FirstRole {
            // Throws when there are no roles.
            get {

                return (string)_roles[0];
            }
        }

        /// <summary>
        /// Returns true if list is exactly one and it is "*".
        /// </summary>
        public bool IsAnonymous {
            // Only a single "*" counts; "*" together with other roles is not anonymous.
            get {

                if (_roles.Count == 0)
                    return false;

                return (_roles.Count == 1) && (((string)_roles[0]).Equals("*"));
            }
        }
        #endregion

        #region ICloneable Members

        // Clone the ArrayList

        object ICloneable.Clone() {

            RoleManager ret = new RoleManager();
            // Shallow copy of the list; the role strings are immutable, so the clone is
            // independent.
            ret._roles = (ArrayList)_roles.Clone();
            return ret;
        }
        #endregion
    }
}
