/*
 * Drives a portal MVC controller without a web server and checks the portal pieces it gets. The
 * test copies its own assembly into the example site's bin folder, hosts an ASP.NET application
 * domain over that folder, and calls Driver.Drive in it through a remoting proxy. Drive gives the
 * domain an HttpContext with an in-process session, wraps the controller in a
 * FakeControllerContext with one user and the AGENT role, and executes Index. Index joins the
 * primary menu, the left navigation, the breadcrumbs and the user name with '|', so the test
 * splits the reply into those four parts.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Hosting;
using System.Web.Mvc;
using System.Web.SessionState;
using Midebex.Enterprise.Portal.MVC.Utilities.MvcFakes;
using Midebex.Enterprise.PortalFramework;
using Midebex.Tests.XmlUserStore;
using Xunit;

namespace Midebex.Tests.PortalFramework
{
    /// <summary>Not beside the site's tests: copying into the site's bin/ restarts the site and ends its sessions.</summary>
    [Collection("PortalSite")]
    public class FakeControllerTests
    {
        /// <summary>A portal controller whose action answers with the portal pieces of its ViewData.</summary>
        public class QuotesController : PortalFrameworkMasterBaseController
        {
            /// <summary>
            /// The breadcrumb added here is the one the test expects as the third part of the
            /// reply.
            /// </summary>
            protected override void OnPreInit(EventArgs e)
            {
                AddBreadCrumb("Quotes", "/Portal");
            }

            public ActionResult Index()
            {
                // The test splits on '|', so a '|' inside any of these four values would shift the
                // parts.
                return Content(ViewData["PFS_PRIMARY_MENU"] + "|" + ViewData["PFS_LEFT_NAVIGATION"] + "|" + ViewData["PFS_BREAD_CRUMBS"] + "|" + HttpContext.User.Identity.Name);
            }
        }

        /// <summary>Runs in the site's application domain: the portal reads the site's web.config and maps its paths there.</summary>
        public class Driver : MarshalByRefObject
        {
            public string Drive()
            {
                // HttpContext.Current is set by hand because no real request exists in this
                // domain; the response output is written to a StringWriter that is never read.
                HttpContext.Current = new HttpContext(new SimpleWorkerRequest("Portal", "", new StringWriter()));
                // This attaches an in-process, cookie-mode session with a 20-minute timeout, so
                // the portal controller has a session to keep its state in.
                SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, new HttpSessionStateContainer("test", new SessionStateItemCollection(),
                    new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
                QuotesController controller = new QuotesController();
                // The AGENT role alone decides the menus, so Audit stays out of the menu part.
                FakeControllerContext context = new FakeControllerContext(controller, "jdoe", new[] { "AGENT" });
                // MVC chooses the action from the route data, so this value has to be set before
                // Execute.
                context.RouteData.Values["action"] = "Index";
                ((IController)controller).Execute(context.RequestContext);
                return context.HttpContext.Response.ToString();
            }
        }

        [Fact]
        public void PortalControllerIsDrivenThroughFakeControllerContext()
        {
            SampleStore.Use();
            // The site's new domain loads Driver from its bin folder, so the copy (overwriting any
            // earlier one) must come before the host is created.
            File.Copy(typeof(Driver).Assembly.Location, Path.Combine(PortalSite.Folder, "bin", Path.GetFileName(typeof(Driver).Assembly.Location)), true);
            // This creates a domain with virtual root "/" at the site folder and returns a proxy,
            // so Drive runs there.
            Driver driver = (Driver)ApplicationHost.CreateApplicationHost(typeof(Driver), "/", PortalSite.Folder);

            string[] parts = driver.Drive().Split('|');

            Assert.Contains("aI(\"showmenu=PFS_MENU1_Quotes;text=Quotes;url=/Portal;pagematch=/Portal;\")", parts[0]);
            Assert.DoesNotContain("Audit", parts[0]);
            Assert.Contains("<li id=\"PFS_LNAV_Quotes_Quotelist\">", parts[1]);
            Assert.Equal("<a class='pfsBreadCrumb' href='/Portal'>Quotes</a>", parts[2]);
            Assert.Equal("jdoe", parts[3]);
        }
    }
}
