/*
 * Answers user group, profile and attribute lookups for the UserOM.IUserData interface by passing
 * each call, with its arguments unchanged, to a new XmlUserStore.UserDataBuilder. No state is kept
 * between calls, so the methods can run in any order, and each result is returned exactly as the
 * builder produced it.
 */
namespace Midebex.Enterprise.Security.Solutions.UserData
{
    /// <summary>
    /// With no fields and only pass-through members, results for unknown users, null arguments or
    /// empty arrays come entirely from UserDataBuilder.
    /// </summary>
    public class UserBuilder : UserOM.IUserData
    {
        /// <summary>
        /// Needs no setup, because a builder is created inside each call rather than here.
        /// </summary>
        public UserBuilder() { }
        public string[] getGroups(string userId)
        {
            // A fresh builder per call means no builder instance is shared between lookups.
            XmlUserStore.UserDataBuilder userData = new XmlUserStore.UserDataBuilder();
            string[] temp = userData.getGroups(userId);
            return temp;
        }
        public string[] getUserProfileAttribute(string userId, string profile, string attribute)
        {
            XmlUserStore.UserDataBuilder userData = new XmlUserStore.UserDataBuilder();
            string[] temp = userData.getUserProfileAttribute(userId, profile, attribute);
            return temp;
        }
        public UserOM.IPAProfile[] getUserProfileAttributes(string userId, string[] profiles, string[] attributes)
        {
            XmlUserStore.UserDataBuilder userData = new XmlUserStore.UserDataBuilder();
            // Both arrays reach the builder as passed, with no null check or filtering here.
            UserOM.IPAProfile[] temp = userData.getUserProfileAttributes(userId, profiles, attributes);
            return temp;
        }
        public UserOM.IPAProfile[] getUserApplicationProfiles(string userId, string[] profiles)
        {
            XmlUserStore.UserDataBuilder userData = new XmlUserStore.UserDataBuilder();
            UserOM.IPAProfile[] temp = userData.getUserApplicationProfiles(userId, profiles);
            return temp;
        }
        public UserOM.IPAProfile[] getUserApplicationData(string userId)
        {
            XmlUserStore.UserDataBuilder userData = new XmlUserStore.UserDataBuilder();
            UserOM.IPAProfile[] temp = userData.getUserApplicationData(userId);
            return temp;
        }
        public string[] getUserDataAttribute(string userId, string attribute)
        {
            XmlUserStore.UserDataBuilder userData = new XmlUserStore.UserDataBuilder();
            string[] temp = userData.getUserDataAttribute(userId, attribute);
            return temp;
        }
        public UserOM.IPAAttribute[] getUserDataAttributes(string userId, string[] attributes)
        {
            XmlUserStore.UserDataBuilder userData = new XmlUserStore.UserDataBuilder();
            UserOM.IPAAttribute[] temp = userData.getUserDataAttributes(userId, attributes);
            return temp;
        }
        public UserOM.IPAAttribute[] getUserData(string userId)
        {
            XmlUserStore.UserDataBuilder userData = new XmlUserStore.UserDataBuilder();
            // Unlike getUserDataAttributes, no attribute list is passed, so the builder alone
            // decides which attributes come back.
            UserOM.IPAAttribute[] attrList = userData.getUserData(userId);
            return attrList;
        }
    }
}
