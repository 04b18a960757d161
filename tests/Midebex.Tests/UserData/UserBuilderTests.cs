/*
 * Checks that UserBuilder, after SampleStore.Use points the registry at the sample store, returns
 * jdoe's attributes, groups and per-group profiles.
 */
using System.Linq;
using Midebex.Enterprise.Security.Solutions.UserData;
using Midebex.Enterprise.Security.Solutions.UserOM;
using Midebex.Tests.XmlUserStore;
using Xunit;

namespace Midebex.Tests.UserData
{
    public class UserBuilderTests
    {
        [Fact]
        public void UserBuilderReadsTheStoredUserProfilesAndGroups()
        {
            SampleStore.Use();
            UserBuilder ub = new UserBuilder();

            Assert.Equal(4, ub.getUserData("jdoe").Length);
            Assert.Equal(new[] { "Jane Doe" }, ub.getUserDataAttribute("jdoe", "fullName"));
            Assert.Equal("jdoe@example.com", ub.getUserDataAttributes("jdoe", new[] { "MAIL" })[0].getValues()[0]);

            string[] groups = ub.getGroups("jdoe");
            Assert.Equal(new[] { "Agents", "Admins" }, groups);

            // The names are sorted before comparing, so the order of the returned profiles is not
            // asserted.
            Assert.Equal(new[] { "Admins", "Agents" }, ub.getUserApplicationData("jdoe").Select(p => p.getName()).OrderBy(n => n));
            Assert.Equal(2, ub.getUserApplicationProfiles("jdoe", new[] { "Admins" })[0].getAttributes().Length);
            IPAProfile[] roles = ub.getUserProfileAttributes("jdoe", groups, new[] { "rolecode" });
            // The profiles come back in the order of the groups passed in, Agents then Admins, so
            // the two role codes follow that order.
            Assert.Equal(new[] { "AGENT|QUOTE", "ADMIN" }, roles.Select(p => p.getAttributes()[0].getValues()[0]));
            Assert.Equal(new[] { "ADMIN" }, ub.getUserProfileAttribute("jdoe", "Admins", "rolecode"));
        }
    }
}
