/*
 * Checks GroupBuilder lookups against the sample user store that SampleStore.Use selects. It looks
 * up one attribute, all of a group's data, or several attributes by group name. An unknown group
 * or attribute is expected to give empty arrays rather than null or an exception.
 */
using Midebex.Enterprise.Security.Solutions.GroupData;
using Midebex.Tests.XmlUserStore;
using Xunit;

namespace Midebex.Tests.GroupData
{
    public class GroupBuilderTests
    {
        [Fact]
        public void GroupBuilderFindsAGroupByNameAndReadsItsMenuXml()
        {
            SampleStore.Use();
            GroupBuilder gb = new GroupBuilder();

            string[] xml = gb.getGroupDataAttribute("agents", "PORTALXML");
            Assert.Single(xml);
            Assert.StartsWith("<SecondaryMenu><Item DisplayText=\"Pending quotes\"", xml[0]);
            // Admins is expected to yield two entries from getGroupData.
            Assert.Equal(2, gb.getGroupData("Admins").Length);
            // Admins has no PORTALXML attribute, as the next test shows, so the first result is
            // expected to be its description.
            Assert.Equal("Portal administrators", gb.getGroupDataAttributes("Admins", new[] { "PORTALXML", "description" })[0].getValues()[0]);
        }

        [Fact]
        public void UnknownGroupOrAttributeGivesEmptyResults()
        {
            SampleStore.Use();
            GroupBuilder gb = new GroupBuilder();

            Assert.Empty(gb.getGroupDataAttribute("Admins", "PORTALXML"));
            Assert.Empty(gb.getGroupDataAttribute("Nobody", "PORTALXML"));
            Assert.Empty(gb.getGroupData("Nobody"));
            Assert.Empty(gb.getGroupDataAttributes("Nobody", new[] { "cn" }));
        }
    }
}
