/*
 * Checks what the example portal site serves to a user with the AGENT, QUOTE and ADMIN roles, over
 * real HTTP. One PortalSite, created by the class fixture, is shared by every test here. Page
 * fetches with a new cookie jar, so each call is a fresh browser session, and it requires status
 * 200. Head cuts out the document head for assertions that only hold there. Tests that need one
 * session over several requests pass their own CookieContainer to site.Get. The sitemap test also
 * builds a search definition in a temporary folder and runs the sitemap services in this process
 * against the running site.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Midebex.Enterprise.PortalFramework;
using Xunit;

namespace Midebex.Tests.PortalFramework
{
    /// <summary>The jobs of the portal framework as the example site serves them to its user (roles AGENT, QUOTE, ADMIN).</summary>
    [Collection("PortalSite")]
    public class PortalSiteTests : IClassFixture<PortalSite>
    {
        /// <summary>
        /// The class fixture creates this site once and passes it to the constructor of each test
        /// in the class.
        /// </summary>
        private readonly PortalSite site;

        public PortalSiteTests(PortalSite site)
        {
            this.site = site;
        }

        /// <summary>
        /// Fails the test on any status other than 200, so a redirect or error page is never
        /// asserted on as content.
        /// </summary>
        private string Page(string path)
        {
            PortalSite.Reply reply = site.Get(path, new CookieContainer());
            Assert.Equal(200, reply.Status);
            return reply.Body;
        }

        /// <summary>
        /// Returns the text from the first "&lt;head&gt;" up to, but not including, the first
        /// "&lt;/head&gt;". For example, "&lt;html&gt;&lt;head&gt;x&lt;/head&gt;" gives
        /// "&lt;head&gt;x".
        /// </summary>
        private static string Head(string html)
        {
            int start = html.IndexOf("<head>");
            return html.Substring(start, html.IndexOf("</head>") - start);
        }

        [Fact]
        public void WebFormsPageIsWrappedInThePortalOfTheUsersRoles()
        {
            // A new jar means no pageWidth cookie, so the page starts at the definition's centered
            // width.
            string html = Page("/Default.aspx");

            Assert.Contains("logo_midebex_inside.gif", html);
            Assert.Contains("id=\"pfsBanner\" class='home'", html);
            // The Quotes menu is present and Audit is absent because the user has no AUDITOR role.
            Assert.Contains("aI(\"showmenu=PFS_MENU1_Quotes;text=Quotes;url=/Portal;\")", html);
            Assert.Contains("text=Administration", html);
            Assert.DoesNotContain("Audit", html);
            // Left navigation of the current context (Home), at the width of the definition.
            Assert.Contains("<li id=\"PFS_LNAV_Home_Welcome\"><a href=\"/Default.aspx\"", html);
            // Only the left navigation of the current context (Home) is rendered, not that of
            // Quotes.
            Assert.DoesNotContain("PFS_LNAV_Quotes", html);
            Assert.Contains("width:180px", html);
            Assert.Contains("setFontStyleSheet('large')", html);
            // The width of the definition (centered) until the page width cookie says otherwise; the
            // control offers the other width.
            Assert.Contains("<div id=\"pfsPage\" class=\"centered\">", html);
            Assert.Contains("href='javascript:setPageWidth(&quot;fullwidth&quot;);'", html);
            // A jar that already carries pageWidth=fullwidth flips both the page class and the
            // width the control offers.
            CookieContainer fullWidth = new CookieContainer();
            fullWidth.Add(new Cookie("pageWidth", "fullwidth", "/", "127.0.0.1"));
            html = site.Get("/Default.aspx", fullWidth).Body;
            Assert.Contains("<div id=\"pfsPage\" class=\"fullwidth\">", html);
            Assert.Contains("href='javascript:setPageWidth(&quot;centered&quot;);'", html);
            // The page's own form has to be nested inside the portal's content cell.
            Assert.Matches("<td id=\"pfsContent\"><form [^>]*id=\"form1\">", html);
        }

        [Fact]
        public void MvcControllersShowThePortalThroughViewData()
        {
            // The MVC routes are expected to produce the same portal pieces through ViewData.
            foreach (string path in new[] { "/Portal", "/PortalMvc4" })
            {
                string html = Page(path);

                Assert.Contains("id=\"pfsBanner\" class='green'", html);
                Assert.Contains("text=Home", html);
                Assert.DoesNotContain("Audit", html);
                Assert.Contains("<li id=\"PFS_LNAV_Quotes_Quotelist\"><a href=\"/Portal\"", html);
                Assert.DoesNotContain("PFS_LNAV_Home", html);
                // The style sheet is searched for in the head only, not anywhere in the page.
                Assert.Contains("PFS-Style.css", Head(html));
            }
        }

        [Fact]
        public void MenusFollowTheRolesAndTheGroupsPortalXml()
        {
            string html = Page("/PortalMvc4");

            // Quote desk needs QUOTE and Administration ADMIN (the user's roles); Audit needs AUDITOR.
            Assert.Contains("text=Quote desk;url=/PortalMvc4;", html);
            // Routes is reachable through the user's roles, while Auditor tools needs AUDITOR.
            Assert.Contains("text=Routes;url=/debug/routes;", html);
            Assert.DoesNotContain("Auditor tools", html);
            // The Agents group's PORTALXML adds a secondary menu item.
            Assert.Contains("aI(\"text=Pending quotes;url=Quotes.aspx;\")", html);
        }

        [Fact]
        public void BreadcrumbsAndTabsFollowThePagesVisited()
        {
            // One jar across the three requests keeps one session, so the trail grows by one crumb
            // per page, in the order of the visits.
            CookieContainer session = new CookieContainer();
            site.Get("/Default.aspx", session);
            site.Get("/Portal", session);
            string html = site.Get("/PortalMvc4", session).Body;

            Assert.Contains("<a class='pfsBreadCrumb' href='/Default.aspx'>Home</a><span class='pfsBreadCrumb'>&gt;</span><a class='pfsBreadCrumb' href='/Portal'>Quotes</a><span class='pfsBreadCrumb'>&gt;</span><a class='pfsBreadCrumb' href='/PortalMvc4'>Quote desk</a>", html);
            // Page uses a new jar and so a new session, so its trail holds only the page itself.
            Assert.Contains("<div id=\"pfsBreadCrumbs\"><a class='pfsBreadCrumb' href='/PortalMvc4'>Quote desk</a></div>", Page("/PortalMvc4"));

            // The tab set-up scripts are expected to be in the head of the page.
            string tabs = Head(Page("/Default.aspx"));
            Assert.Contains("$.addDynaTab({ tabID: tabDivID, type: 'div', divID: 'pfsOverview', tabTitle: 'Overview' });", tabs);
            Assert.Contains("$.waitFor('#' + refreshTabDivID + ' > li')", tabs);
            Assert.Contains("append('<li><div id=\"refresh_button\" onClick=\"STA4JS.jq.refreshButtonClick()\"></div></li>');", tabs);
        }

        [Fact]
        public void PortalWebResourceServesThemeFilesOverridesAndBundles()
        {
            // A theme file is served with the content type of its extension.
            PortalSite.Reply css = site.Get("/PortalWebResource.axd?n=/theme/ITU/stylesheets/PFS-Style.css", new CookieContainer());
            Assert.Equal("text/css", css.ContentType);
            Assert.Contains("#pfsBanner", css.Body);

            // PortalFramework.ResourceOverride in web.config: the npm package's file.
            Assert.Contains("jQuery JavaScript Library v3.1.1", Page("/PortalWebResource.axd?n=/theme/ITU/scripts/jQuery/jquery-3-1-1.js"));

            // The page's head bundle.
            Match bundle = Regex.Match(Head(Page("/Default.aspx")), "src='(PortalWebResource.axd\\?PortalWebResource.axd[^']*)'");
            // The captured source URL is relative, so it is prefixed with "/" to fetch the bundle.
            string scripts = Page("/" + bundle.Groups[1].Value);
            Assert.Contains("function menuname(name)", scripts);
            Assert.Contains("function drawMenus()", scripts);
            Assert.Contains("$.waitFor = function", scripts);

            // A name that matches no theme file gives 404, not an empty reply.
            Assert.Equal(404, site.Get("/PortalWebResource.axd?n=/theme/ITU/stylesheets/missing.css", new CookieContainer()).Status);
        }

        [Fact]
        public void ConsolidatedWebResourceJoinsFilesAndShowsUsage()
        {
            // The files joined with '+' are expected in query order, so the first file's rule
            // comes before the second file's.
            string joined = Page("/ConsolidatedWebResource.axd?Content/site.css+Content/print.css");
            Assert.True(joined.IndexOf(".pfsSiteNote") < joined.IndexOf("@media print"));
            // Without a query the handler answers with usage text that shows an example URL.
            Assert.Contains("ConsolidatedWebResource.axd?Scripts/Common.js+Scripts/Special1.js", Page("/ConsolidatedWebResource.axd"));
        }

        [Fact]
        public void AdapterPageGetsOneConsolidatedStyleSheetLink()
        {
            string head = Head(Page("/Consolidated.aspx"));

            // Exactly one link may remain, and it has to point at both style sheets joined.
            MatchCollection links = Regex.Matches(head, "<link [^>]*href='([^']*)'");
            Assert.Single(links);
            Assert.EndsWith("?Content/site.css+Content/print.css", links[0].Groups[1].Value);
            string css = Page("/" + links[0].Groups[1].Value);
            Assert.Contains(".pfsSiteNote", css);
            Assert.Contains("@media print", css);
        }

        [Fact]
        public void HeadFilterPutsTheCollectedTagsInTheHead()
        {
            string html = Page("/Default.aspx");
            string head = Head(html);

            // The head has to start with the portal's marker comment and contain the collected
            // tags.
            Assert.StartsWith("<head><!-- Start Portal build #", head);
            Assert.Contains("<link id=\"pfs_base\" type=\"text/css\" rel=\"stylesheet\" href=\"PortalWebResource.axd?n=/theme/ITU/stylesheets/PFS-Style.css\" />", head);
            Assert.Contains("src='PortalWebResource.axd?n=/theme/ITU/scripts/STA4JS.js'", head);
            Assert.Contains("var enableFixedHeaderScrolling=false;", head);
            Assert.Contains("<!-- End Portal -->", head);
            // Everything after the head is checked, so collected tags must not be written again in
            // the body.
            Assert.DoesNotContain("Start Portal build", html.Substring(html.IndexOf("</head>")));
        }

        [Fact]
        public void SiteMapPageSitemapXmlAndCrawlerLinks()
        {
            // The sitemap page renders the menu columns, the expand script and the crawler results
            // in one page.
            string html = Page("/SiteMap.aspx");
            // Columns name the menu items' header texts (Quotes has "Quote center").
            Assert.Contains("<div class='pfsNavHeaderSiteMap'>Quote center</div></div><div id='tree2' class='PFS_SITEMAP'>", html);
            Assert.Contains("<li id=\"PFS_LNAV_Quotes_Quotelist\"><a href=\"/Portal\"", html);
            Assert.Contains("function Expand() {expandTree1();expandTree2();expandTree3();}", html);
            Assert.Contains("<H1>Portal PortalSite Crawler Results </H1>", html);
            Assert.Contains("&nbsp;&nbsp;&nbsp;&nbsp;<a href=\"/PortalMvc4\">Quote desk</a>", html);
            Assert.DoesNotContain("Audit", html);

            // A unique temporary folder holds a search definition that names the running site's
            // base URL and the example site's portal definition file.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "SiteSearchDefinition.xml"), "<SearchDefinition><SiteDomain>" + site.BaseUrl +
                "</SiteDomain><PortalDefinition>" + Path.Combine(PortalSite.Folder, "App_Data/PortalDefinition.xml") + "</PortalDefinition></SearchDefinition>");
            SearchDefinitionList definitions = new SearchDefinitionList();
            definitions.LoadSearchDefinitions(folder);
            // Only the definitions whose domain is this site are crawled, and the crawl result is
            // turned into sitemap XML.
            ArrayList crawl = SitemapXmlServices.CrawlList(definitions.FilterByDomain(site.BaseUrl));
            string xml = SitemapXmlServices.GetCrawlAsSitemapXML(crawl, site.BaseUrl).OuterXml;
            Assert.Contains("<url><loc>" + site.BaseUrl + "/Portal</loc></url>", xml);
            Assert.Contains("<loc>" + site.BaseUrl + "/Help.htm</loc>", xml);
            // The folder is removed once the XML has been checked.
            Directory.Delete(folder, true);
        }

        [Fact]
        public void CrossSiteScriptingModuleRedirectsSuspiciousRequestsAndPublishesThem()
        {
            // The query carries a URL-encoded script tag.
            PortalSite.Reply blocked = site.Get("/Default.aspx?q=%3Cscript%3Ealert(1)%3C/script%3E", new CookieContainer());
            // The suspicious request is answered by a redirect to the help page rather than being
            // served.
            Assert.Equal(302, blocked.Status);
            Assert.EndsWith("/Help.htm", blocked.Location);
            // The module also writes the finding to the site's exceptions log.
            Assert.Contains("CrossSite Scripting malicious patterns found in request.", File.ReadAllText(Path.Combine(PortalSite.Folder, "App_Data/exceptions.log")));

            // A plain query goes through with 200.
            Assert.Equal(200, site.Get("/Default.aspx?q=quotes", new CookieContainer()).Status);
        }

        [Fact]
        public void RouteDebuggerPageListsTheRoutes()
        {
            // The route debugger page is rendered for this request path.
            string html = Page("/debug/routes");

            Assert.Contains("<p><strong>Route url:</strong> debug/routes</p>", html);
            Assert.Contains("<tr><td>False</td><td>{resource}.axd/{*pathInfo}</td>", html);
            // The first column tells whether a route matches the request: the .axd route does not
            // match /debug/routes and the default route does.
            Assert.Contains("<tr><td>True</td><td>{controller}/{action}/{id}</td><td>controller = Portal, action = Index, id =</td></tr>", html);
        }
    }
}
