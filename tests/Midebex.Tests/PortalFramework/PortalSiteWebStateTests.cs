/*
 * Checks that breadcrumbs are kept per browser session when the example site runs in WebState mode
 * against the database from StandIns. Two cookie jars visit pages in interleaved order. Each page
 * must show only its own jar's trail, and the WebState table must end with exactly two PortalSite
 * entries that hold breadcrumbs, one for each jar.
 */
using System.Linq;
using System.Net;
using Xunit;

namespace Midebex.Tests.PortalFramework
{
    /// <summary>The example site in WebState mode (site.sh ... webstate) over the SQL Server stand-in.</summary>
    public class PortalSiteWebStateTests
    {
        /// <summary>
        /// This is a format string for one crumb: {0} is the link and {1} is the text.
        /// </summary>
        private const string Crumb = "<a class='pfsBreadCrumb' href='{0}'>{1}</a>";
        private const string Separator = "<span class='pfsBreadCrumb'>&gt;</span>";

        [Fact]
        public void BreadcrumbsSurviveFromPageToPageInWebStatePerBrowserSession()
        {
            using (StandIns standIns = new StandIns())
            // By name: WebState scopes its cookie to the host name's parent domain.
            using (PortalSite site = new PortalSite("webstate " + standIns.SqlPort) { Host = "localhost" })
            {
                // Two jars act as two browsers, and so as two separate WebState sessions.
                CookieContainer first = new CookieContainer();
                CookieContainer second = new CookieContainer();
                site.Get("/Default.aspx", first);
                site.Get("/PortalMvc4", second);
                site.Get("/Portal", first);
                string firstPage = site.Get("/PortalMvc4", first).Body;
                string secondPage = site.Get("/Default.aspx", second).Body;

                Assert.Contains("<div id=\"pfsBreadCrumbs\">" + string.Format(Crumb, "/Default.aspx", "Home") + Separator
                    + string.Format(Crumb, "/Portal", "Quotes") + Separator + string.Format(Crumb, "/PortalMvc4", "Quote desk") + "</div>", firstPage);
                Assert.Contains("<div id=\"pfsBreadCrumbs\">" + string.Format(Crumb, "/PortalMvc4", "Quote desk") + Separator
                    + string.Format(Crumb, "/Default.aspx", "Home") + "</div>", secondPage);
                // Each session is stored as its own entry, so there is one breadcrumb entry per
                // jar and no more.
                Assert.Equal(2, standIns.WebState.Values.Count(v => v.Name == "PortalSite" && v.Data.Contains("BreadCrumbList")));
            }
        }
    }
}
