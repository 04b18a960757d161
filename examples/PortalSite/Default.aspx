<%@ Page Language="C#" Inherits="PortalSite.DefaultPage" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Portal site</title></head>
<body>
<form id="form1" runat="server">
<script type="text/javascript" src="PortalWebResource.axd?n=/theme/ITU/scripts/jquery.dynatabs.js"></script>
<ul class="tabs" id="pfsTabs"></ul>
<div class="tabcontents" id="pfsTabContents"><div id="pfsOverview">
<h1>Welcome</h1>
<p class="pfsSiteNote">A WebForms page on PortalFrameworkMasterBasePage: the theme wraps it with the logo, banner, menus, left navigation and breadcrumbs allowed to your roles.</p>
</div></div>
</form>
</body>
</html>
