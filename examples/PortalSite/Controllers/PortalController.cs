namespace PortalSite.Controllers
{
    using System;
    using System.Web.Mvc;
    using Midebex.Enterprise.PortalFramework;

    /// <summary>An MVC controller on PortalFrameworkMasterBaseController: the portal pieces arrive in ViewData.</summary>
    public class PortalController : PortalFrameworkMasterBaseController
    {
        protected override void OnPreInit(EventArgs e)
        {
            AddBreadCrumb("Quotes", "/Portal");
        }

        public ActionResult Index()
        {
            ViewData["Title"] = "Quotes";
            return View("Portal");
        }
    }
}
