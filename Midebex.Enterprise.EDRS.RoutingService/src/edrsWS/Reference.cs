namespace Midebex.Enterprise.EDRS.RoutingService.edrsWS
{
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void EdrsCompletedEventHandler(object sender, EdrsCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void resubmitCompletedEventHandler(object sender, resubmitCompletedEventArgs e);
}
