using System;
using System.Text;
using Midebex.Enterprise.Security.Solutions.UserData;
using Midebex.Enterprise.Security.Solutions.UserOM;
using Midebex.Enterprise.Security.Solutions.GroupData;
using System.Web;
using Midebex.Enterprise.Security.Solutions.Authentication;
using Midebex.Enterprise.Portal.Utilities;

namespace Midebex.Enterprise.PortalFramework
{
    /// <summary>
    /// Not thread safe: the group list is cached per instance, so an instance should not be shared
    /// across users or requests.
    /// </summary>
    public class LDAPUtilities
    {
        private String[] groups;

        /// <summary>
        /// Gets the login id of the current user.
        /// </summary>
        /// <returns>The login id.</returns>
        public string GetUserId()
        {
            // Falls back to a fixed test id when the current user's id is null or empty.
            AuthUtils authUtils = new AuthUtils();

            string userId = authUtils.cn;
            if ((null != userId) && (0 != userId.Length))
            {
                return userId;
            }
            //This is the default value if not running in a browser!
            userId = "PROD-TestUser";

            return userId;
        }

        /// <summary>
        /// Gets the users list of roles from RACF/LDAP. THIS IS A COMMA SEPARATED LIST.
        /// </summary>
        /// <returns>The list of roles.</returns>
        public string GetUsersRoles()
        {
            // The user id is read directly here, without the test fallback that GetUserId applies.
            AuthUtils authUtils = new AuthUtils();
            string userId = authUtils.cn;
            UserBuilder ub = new UserBuilder();

            //Get the user groups

            String[] gp = GetUsersGroups();
            IPAProfile[] Results = ub.getUserProfileAttributes(userId, gp, new String[] { "rolecode" });
            String roleList = "";
            foreach (IPAProfile p in Results)
            {
                IPAAttribute[] atts = p.getAttributes();
                foreach (IPAAttribute a in atts)
                {
                    //We have the ROLECODE attribute...
                    if (a.getName().ToLower().Equals("rolecode"))
                    {
                        String[] values = a.getValues();
                        if ((null != values) && (0 < values.Length))
                        {
                            roleList = AppendRolesToList(roleList, values[0]);
                        }
                        break;
                    }
                }
            }

            return roleList;
        }

        /// <summary>
        /// Appends the roles in appendTheseRolesToList into roleList.
        /// </summary>
        /// <param name="roleList"></param>
        /// <param name="appendTheseRolesToList">roles shoulb delimited by commas or |'s</param>
        /// <returns></returns>
        public static string AppendRolesToList(String roleList, String appendTheseRolesToList)
        {
            // A null or blank input leaves roleList unchanged; roleList itself must not be null,
            // or the length check below throws.
            if (null == appendTheseRolesToList)
            {
                return roleList;
            }

            appendTheseRolesToList = appendTheseRolesToList.Trim();
            if (appendTheseRolesToList.Length == 0)
            {
                return roleList;
            }

            //LDAP lists use "|"'s as a delimiter, convert them to a comma
            String newRolesStr = appendTheseRolesToList.Replace('|', ',');
            // The comma is added only when roleList is non-empty, so there is never a leading
            // comma. Example: "A,B" plus "C|D" gives "A,B,C,D".
            if (!(0 < roleList.Length))
            {
                roleList = newRolesStr;
            }
            else
            {
                roleList = roleList + "," + newRolesStr;
            }

            //Make sure there are not trailing commas 
            roleList = StringUtility.TrimTrailing(roleList, ",");
            return roleList;
        }


        /// <summary>
        /// Gets the user groups in a string array.
        /// </summary>
        /// <returns></returns>
        public String[] GetUsersGroups()
        {
            // Queries the directory only once per instance; every later call returns the same
            // array.
            if (null == groups)
            {
                AuthUtils authUtils = new AuthUtils();
                string userId = authUtils.cn;
                UserBuilder ub = new UserBuilder();
                groups = ub.getGroups(userId);
            }

            return groups;
        }
        /// <summary>
        /// Returns a string buffer ready to receive user groups.  Use it to append groups and verify if
        // user belong to a particular group.
        /// </summary>
        /// <returns>stringbuffer containing user groups.</returns>
        public string BuildGroupString()
        {
            // Each group is followed by a comma, including the last. Example: {"G1","G2"} gives
            // "G1,G2,".
            String[] groups = GetUsersGroups();
            StringBuilder ret = new StringBuilder();

            foreach (String group in groups)
            {
                ret.Append(group);
                ret.Append(",");
            }


            return ret.ToString();
        }

        /// <summary>
        /// This method will retrieve ALL menu xml found in this users groups memberships.
        /// 
        /// </summary>
        /// <param name="context">the current http context whose application cache holds the group xml; when null, LDAP is always queried.</param>
        /// <returns>the full xml string.</returns>
        public string GetDynamicMenuXmlForAllGroups(HttpContext context)
        {
            String dynamicXml = "";

            // Reuses the per-instance group cache, so it is only filled on the first call.
            groups = GetUsersGroups();

            foreach (string groupName in groups)
            {
                GroupBuilder gb = new GroupBuilder();
                String[] groupXmlArray = null;
                // The cache lives in application state and is keyed by group name alone, so
                // entries are shared by all users and are never expired here.
                CacheEntry cacheEntry = GetFromCache(context, groupName);
                // With a null context, this is always a miss, so the directory is queried for
                // every group.
                if (cacheEntry.cacheHit)
                {
                    groupXmlArray = cacheEntry.values;
                }
                else
                {
                    //We have a cache miss
                    groupXmlArray = gb.getGroupDataAttribute(groupName, DynamicMenuXmlFieldName);
                    // A null or empty result is cached as well, so groups without menu XML are not
                    // queried again.
                    StoreToCache(context, groupName, groupXmlArray);
                }

                if ((null != groupXmlArray) && (groupXmlArray.Length != 0))
                {
                    //Do not bother adding empty group attributes to the dynamic xml menu.
                    String xmlStr = groupXmlArray[0];
                    xmlStr = xmlStr.Trim();
                    if (0 != xmlStr.Length)
                    {
                        dynamicXml += xmlStr;
                    }
                }
            }

            return dynamicXml;
        }

        /// <summary>
        /// Returns the name of the dynamic xml menu field name( This is the one you're looking for 
        /// when you are add/deleting dynamic menus).
        /// </summary>
        private string DynamicMenuXmlFieldName
        {
            get
            {
                return "PORTALXML";
            }
        }

        /// <summary>
        /// Stores data associated with cacheTag to the application scope cache under to the specified value.
        /// </summary>
        private void StoreToCache(HttpContext context, string cacheTag, string[] values)
        {

            // Without a context there is no application state, so nothing is stored.
            if (null == context)
            {
                return;
            }

            CacheEntry theCacheEntry = new CacheEntry();
            theCacheEntry.values = values;
            context.Application[cacheTag] = theCacheEntry;
        }


        /// <summary>
        /// If there is a record in the application cache associated with the cacheTag, returned it in a CacheEntry
        /// </summary>
        private CacheEntry GetFromCache(HttpContext context, string cacheTag)
        {

            if (null == context)
            {
                return new CacheEntry();
            }

            Object obj = context.Application[cacheTag];
            if (obj is CacheEntry)
            {
                CacheEntry theCacheEntry = (CacheEntry)obj;
                // This sets the flag on the stored object itself, so the cached entry keeps
                // cacheHit true from then on.
                theCacheEntry.cacheHit = true;
                return theCacheEntry;
            }

            return new CacheEntry();

        }//end GetFromCache


    }
}
