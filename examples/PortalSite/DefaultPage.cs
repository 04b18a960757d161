namespace PortalSite
{
    using System;
    using Midebex.Enterprise.Portal.Utilities;
    using Midebex.Enterprise.PortalFramework;

    /// <summary>The site's home page: the portal around a form, with font sizing, page width and a page tab.</summary>
    public class DefaultPage : PortalFrameworkMasterBasePage
    {
        public DefaultPage()
        {
            enableFontResizing = true;
            enablePageWidthControl = true;
            enablePageActionIconsControl = true;
        }

        protected override void OnPreInit(EventArgs e)
        {
            AddBreadCrumb("Home", "/Default.aspx");
            GetTabView.Add(new DynaTab("Overview", "pfsOverview", true));
            GetTabView.Add(new RefreshTab());
        }
    }
}
