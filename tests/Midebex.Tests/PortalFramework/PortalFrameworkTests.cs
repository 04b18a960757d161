/*
 * Tests for portal framework helpers: the theme-specific menu renderer, theme resources read from
 * a folder named in app settings, XSLT output escaping, portal definition round trips and route
 * debugging. Tests that need their own app settings pass an XML configuration and a callback to
 * ConfiguredDomain.Run. The callback stores its output under the AppDomain data key "result", and
 * the test compares that with what Run returns.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using Midebex.Enterprise.PortalFramework;
using System.Web.Routing;
using Midebex.Enterprise.Portal.MVC.Utilities.Haack;
using Haack = Midebex.Enterprise.Portal.MVC.Utilities.Haack;
using Midebex.Enterprise.Portal.Utilities;
using Xunit;

namespace Midebex.Tests.PortalFramework
{
    public class PortalFrameworkTests
    {
        [Fact]
        public void TComThemeGetsItsOwnMenuRenderer()
        {
            // The parent is selected and has one nested child, which gives the "selectedMenu"
            // class and the sub-menu div that the assertions below expect.
            MenuItem quotes = new MenuItem("Quotes", null) { navigationUrl = "/Portal", nestedLevel = 1, owningMenu = "Primary", IsSelected = true };
            quotes.children.Add(new MenuItem("Quote list", null) { navigationUrl = "/Portal", nestedLevel = 2, owningMenu = "Primary" });

            NavigationServices tcom = NavigationServicesFactory.GetInstance("TCOM");
            string html = tcom.GetPrimaryMenuHtml(new ArrayList { quotes }, "/site/theme/TCOM", "primaryMenu", "primarySubMenu", "/Portal", 3);

            Assert.IsType<NavigationServicesForTCom>(tcom);
            // The expected prefix pins the list id, the class passed as "primaryMenu" and the
            // selected item's extra class, so any change to the renderer's markup order breaks
            // this test.
            Assert.StartsWith("<ul id=\"pfsPrimaryNav\" class=\"primaryMenu\"><li id=\"PFS_MENU1_0\" class=\"primaryMenuElement selectedMenu\" onmouseover=\"showDropDown('div_PFS_MENU1_0',this.id,1);\"", html);
            Assert.Contains("<div id=\"div_PFS_MENU1_0\" class=\"subMenu\">", html);
            Assert.Contains("<a href=\"/Portal\">Quote list</a></li>", html);
            // The factory picks its type by theme name, so another theme must not get the TCOM
            // renderer.
            Assert.IsNotType<NavigationServicesForTCom>(NavigationServicesFactory.GetInstance("ITU"));
        }

        [Fact]
        public void ThemeResourcesComeFromThePathSetting()
        {
            // A fresh GUID folder keeps runs from sharing files; the path created under it matches
            // the resource name that ReadStyleSheet requests.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "theme/ITU/stylesheets"));
            File.WriteAllText(Path.Combine(folder, "theme/ITU/stylesheets/PFS-Style.css"), "body { color: red; }");

            // The path setting exists only in the configured domain, so the read has to happen
            // inside the callback.
            object css = ConfiguredDomain.Run("<configuration><appSettings><add key=\"PortalFramework.PullResourcesFromPath\" value=\"" + folder + "\"/></appSettings></configuration>", ReadStyleSheet);

            // The contents come back preceded by a newline and a comment that names the requested
            // path.
            Assert.Equal("\n/* /theme/ITU/stylesheets/PFS-Style.css */\nbody { color: red; }", css);
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Runs inside the configured AppDomain and writes the bytes it reads, decoded as UTF-8, to
        /// "result".
        /// </summary>
        private static void ReadStyleSheet()
        {
            MemoryStream target = new MemoryStream();
            PortalWebResource.GetFileOrResourceContents("PortalWebResource.axd?n=/theme/ITU/stylesheets/PFS-Style.css", target);
            AppDomain.CurrentDomain.SetData("result", Encoding.UTF8.GetString(target.ToArray()));
        }

        [Fact]
        public void TransformMakesMarkupLiveButLeavesEscapedTextInTheDataEscaped()
        {
            // GetTempFileName creates an empty file, which is then overwritten with a stylesheet
            // that copies the text of X into a p element.
            string xsl = Path.GetTempFileName();
            File.WriteAllText(xsl, "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'><xsl:template match='/'><p><xsl:value-of select='X'/></p></xsl:template></xsl:stylesheet>");

            // Parsing the data turns "&amp;lt;b&amp;gt;" into the text "&lt;b&gt;" and "&lt;i&gt;"
            // into the text "<i>"; the output keeps the first escaped and emits the second as a
            // live tag.
            Assert.Equal("<p>&lt;b&gt; <i></p>", XsltTransform.TransformFromStringAndFile("<X>&amp;lt;b&amp;gt; &lt;i&gt;</X>", xsl));
            File.Delete(xsl);
        }

        [Fact]
        public void MenuOwnerIsReadBackAsWritten()
        {
            PortalDefinitionV10 portal = new PortalDefinitionV10();
            portal.Tabs.Add(new TabNode());
            portal.Tabs[0].ChildNodes.Add(new MenuNode { Owner = "R&D" });
            // The ampersand in "R&D" must be escaped when serialized and restored when read back.
            portal = PDFUtility.DeserializeObject<PortalDefinitionV10>(PDFUtility.SerializeObject(portal));

            Assert.Equal("R&D", ((MenuNode)portal.Tabs[0].ChildNodes[0]).Owner);
        }

        [Fact]
        public void RouteDebuggerTakesOverEveryRouteOnce()
        {
            RouteCollection routes = new RouteCollection();
            routes.IgnoreRoute("Resources", "{resource}.axd/{*pathInfo}");
            routes.IgnoreRoute("Secrets", "{file}.txt", new { file = "secret" });
            // There are three routes: an ignore route for .axd resources, a constrained ignore
            // route and the default MVC route.
            routes.MapRoute("Default", "{controller}/{action}/{id}", new { controller = "Portal", action = "Index" });

            // The ignored route keeps its constraints: only ~/secret.txt is ignored, no route takes ~/public.txt.
            Assert.IsType<StopRoutingHandler>(routes.GetRouteData(Context("~/secret.txt")).RouteHandler);
            // Without the constraint, public.txt would also match "{file}.txt" and return a
            // StopRoutingHandler.
            Assert.Null(routes.GetRouteData(Context("~/public.txt")));

            Haack.RouteDebugger.RewriteRoutesForTesting(routes);
            // The second call must change nothing: the count stays at 4, which is the three
            // original routes plus one DebugRoute.
            Haack.RouteDebugger.RewriteRoutesForTesting(routes);

            Assert.Equal(4, routes.Count);
            // The default route is wrapped in a NamedRoute that keeps its name and its defaults.
            Assert.Equal("Default", ((global::RouteDebugger.NamedRoute)routes["Default"]).Name);
            Assert.Equal("Portal", ((Route)routes["Default"]).Defaults["controller"]);
            Assert.Same(DebugRoute.Singleton, routes[3]);
            // Every entry is cast to Route, including both ignore routes and the DebugRoute, and
            // each one must now hand out a DebugHttpHandler.
            foreach (Route route in routes)
            {
                IHttpHandlerOf(route);
            }
        }

        private static Midebex.Enterprise.Portal.MVC.Utilities.MvcFakes.FakeHttpContext Context(string url)
        {
            return new Midebex.Enterprise.Portal.MVC.Utilities.MvcFakes.FakeHttpContext(url, "GET", null, null, null, null, null);
        }

        private static void IHttpHandlerOf(Route route)
        {
            // An empty RouteData is enough here, because the check only needs the handler to keep
            // the RequestContext it was given.
            RequestContext request = new RequestContext(Context("~/Portal/Index"), new RouteData());
            DebugHttpHandler handler = Assert.IsType<DebugHttpHandler>(route.RouteHandler.GetHttpHandler(request));
            Assert.Same(request, handler.RequestContext);
        }
    }
}
