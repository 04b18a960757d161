/*
 * Checks that UserTypeInfo reads each user type and its child class names from the sample store,
 * keyed by type name. ToDictionary throws on a duplicate name, so the test also fails if a type is
 * listed twice.
 */
using System.Linq;
using Midebex.Tests.XmlUserStore;
using Xunit;

namespace Midebex.Tests.UserTypeInfo
{
    public class UserTypeInfoTests
    {
        [Fact]
        public void ChildClassNamesOfEachUserTypeComeFromTheStoreFolder()
        {
            SampleStore.Use();

            var types = new Midebex.Enterprise.Security.Solutions.UserTypeInfo.UserTypeInfo().getUserTypeChildClassNames()
                .ToDictionary(a => a.getName(), a => a.getValues());

            Assert.Equal(2, types.Count);
            Assert.Equal(new[] { "Underwriter", "Claims" }, types["EMPLOYEE"]);
            Assert.Equal(new[] { "Independent" }, types["AGENT"]);
        }
    }
}
