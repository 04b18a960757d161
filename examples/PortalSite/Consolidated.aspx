<%@ Page Language="C#" Inherits="Midebex.Enterprise.PortalFramework.BasePageExample" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Consolidated style sheets</title>
<link runat="server" type="text/css" rel="stylesheet" href="~/Content/site.css" />
<link runat="server" type="text/css" rel="stylesheet" href="~/Content/print.css" />
</head>
<body>
<form id="form1" runat="server"><p class="pfsSiteNote">A page on BasePageExample: the control adapters join its two style sheets into one link.</p></form>
</body>
</html>
