using System.Net;
using Xunit;

namespace Midebex.Tests.PortalFramework
{
    /// <summary>The example site with a definition that allows anonymous access (site.sh ... anonymous).</summary>
    public class PortalSiteAnonymousTests
    {
        [Fact]
        public void AnonymousAccessKeepsTheMenusOfEveryRole()
        {
            using (PortalSite site = new PortalSite("anonymous"))
            {
                PortalSite.Reply reply = site.Get("/PortalMvc4", new CookieContainer());

                Assert.Equal(200, reply.Status);
                // Audit needs AUDITOR, a role the user does not have.
                Assert.Contains("text=Auditor tools", reply.Body);
                Assert.Contains("text=Audit", reply.Body);
                Assert.Contains("text=Quote desk;url=/PortalMvc4;", reply.Body);
            }
        }
    }
}
