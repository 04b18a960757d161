<%@ Page Language="C#" Inherits="Midebex.Enterprise.PortalFramework.BaseViewPageExample" %>
<!DOCTYPE html>
<html>
<head><title><%= ViewData["Title"] %></title></head>
<body>
<div id="pfsPage" class="<%= ViewData["PFS_PAGE_WIDTH"] %>">
<div id="pfsBanner" <%= ViewData["PFS_BANNER_CLASS"] %>>
<div id="pfsLogo"><%= ViewData["PFS_LOGO"] %></div>
<div id="pfsWelcome"><%= ViewData["PFS_WELCOME_TEXT"] %> <%= ViewData["PFS_WELCOME_DATE"] %></div>
<div id="pfsSecondaryMenu"><%= ViewData["PFS_SECONDARY_MENU"] %></div>
</div>
<div id="pfsPrimaryMenu"><%= ViewData["PFS_PRIMARY_MENU"] %></div>
<div id="pfsBreadCrumbs"><%= ViewData["PFS_BREAD_CRUMBS"] %></div>
<table id="pfsBody"><tr>
<td id="leftNavigationContainer" style="width:<%= ViewData["PFS_LEFT_NAV_WIDTH"] %>px">
<a class="pfsLeftNavExpand <%= ViewData["PFS_HIDE_LEFT_NAV_EXPAND"] %>" href="javascript:toggleLeftNav();">&#187;</a>
<div class="pfsHeaderContainer"><%= ViewData["PFS_ABOVE_LEFT_NAV"] %></div>
<div id="pfsLeftNav"><%= ViewData["PFS_LEFT_NAVIGATION"] %></div>
</td>
<td id="pfsContent"><h1><%= ViewData["Title"] %></h1><p class="pfsSiteNote">An MVC view of <%= ViewContext.Controller.GetType().BaseType.Name %>.</p></td>
</tr></table>
</div>
<%= ViewData["PFS_ADD_JAVASCRIPT"] %>
</body>
</html>
