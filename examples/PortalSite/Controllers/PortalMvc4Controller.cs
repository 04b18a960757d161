/*
 * A portal page at /PortalMvc4: before init it adds a "Quote desk" breadcrumb that links back
 * there, and Index sets the same title and renders the "Portal" view that PortalController also
 * uses.
 */
namespace PortalSite.Controllers
{
    using System;
    using System.Web.Mvc;
    using Midebex.Enterprise.PortalFramework;

    /// <summary>An MVC controller on PortalFrameworkMasterBaseControllerMVC4, shown by the same view.</summary>
    public class PortalMvc4Controller : PortalFrameworkMasterBaseControllerMVC4
    {
        protected override void OnPreInit(EventArgs e)
        {
            AddBreadCrumb("Quote desk", "/PortalMvc4");
        }

        public ActionResult Index()
        {
            ViewData["Title"] = "Quote desk";
            return View("Portal");
        }
    }
}
