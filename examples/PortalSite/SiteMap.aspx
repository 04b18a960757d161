<%@ Page Language="C#" Inherits="PortalSite.SiteMapPage" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Site map</title></head>
<body>
<form id="form1" runat="server">
<h1>Site map</h1>
<asp:PlaceHolder ID="siteMap" runat="server" />
<h2>Crawler links</h2>
<asp:PlaceHolder ID="crawlerLinks" runat="server" />
</form>
</body>
</html>
