namespace Midebex.Enterprise.EDRS.RoutingService.Properties {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://edrs-host.example/EDRS")]
        public string Midebex_Enterprise_EDRS_RoutingService_edrsWS1_submitRequestService {
            get {
                return ((string)(this["Midebex_Enterprise_EDRS_RoutingService_edrsWS1_submitRequestService"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://edrs-host.example:80/EDRS/EDRS/edrsService.wsdl")]
        public string Midebex_Enterprise_EDRS_RoutingService_edrsWS_doSubmitRequestService {
            get {
                return ((string)(this["Midebex_Enterprise_EDRS_RoutingService_edrsWS_doSubmitRequestService"]));
            }
        }
    }
}
