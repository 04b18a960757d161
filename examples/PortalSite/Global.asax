<%@ Application Inherits="PortalSite.Global" Language="C#" %>
