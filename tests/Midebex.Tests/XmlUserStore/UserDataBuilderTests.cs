/*
 * Checks that UserDataBuilder over the sample store leaves out groups that have no profile and
 * attribute names that have no values. Lookups that find nothing return empty arrays rather than
 * null.
 */
using Midebex.Enterprise.Security.Solutions.UserOM;
using Midebex.Enterprise.Security.Solutions.XmlUserStore;
using Xunit;

namespace Midebex.Tests.XmlUserStore
{
    public class UserDataBuilderTests
    {
        [Fact]
        public void MissingProfilesAndAttributesAreLeftOutOrEmpty()
        {
            SampleStore.Use();
            UserDataBuilder store = new UserDataBuilder("jdoe", "secret", true);

            // The portal asks for the rolecode of every group, whether or not it has a profile.
            IPAProfile[] profiles = store.getUserProfileAttributes("jdoe", new[] { "Nobody", "Admins" }, new[] { "rolecode", "missing" });
            // Nobody has no profile and "missing" is not stored, so one profile holding one
            // attribute remains.
            Assert.Single(profiles);
            Assert.Equal("Admins", profiles[0].getName());
            Assert.Equal("rolecode", profiles[0].getAttributes()[0].getName());
            Assert.Single(profiles[0].getAttributes());

            Assert.Empty(store.getUserDataAttribute("jdoe", "missing"));
            Assert.Empty(store.getUserProfileAttribute("jdoe", "Nobody", "rolecode"));
            Assert.Empty(store.getUserProfileAttribute("jdoe", "Admins", "missing"));
            // Only "mail" is found, matched without regard to case, so one attribute comes back.
            Assert.Single(store.getUserDataAttributes("jdoe", new[] { "mail", "missing" }));
        }
    }
}
