namespace PortalSite
{
    using System;
    using System.Web.UI;
    using Midebex.Enterprise.PortalFramework;

    /// <summary>The site map control of the portal definition, and the crawler's link list of the definitions in App_Data.</summary>
    public class SiteMapPage : PortalFrameworkMasterBasePage
    {
        protected override void OnPreInit(EventArgs e)
        {
            AddBreadCrumb("Site map", "/SiteMap.aspx");
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Form.FindControl("siteMap").Controls.Add(GetSiteMapControlDivLayout());
            string links = CrawlerBuilderServices.GetCrawlAsHtml(CrawlerBuilderServices.Crawl(Server.MapPath("~/App_Data"), GetUsersRoles(), null));
            Form.FindControl("crawlerLinks").Controls.Add(new LiteralControl(links));
        }
    }
}
