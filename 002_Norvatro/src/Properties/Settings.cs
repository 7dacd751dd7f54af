// Application settings read by the two SOAP proxies' constructors: the default URL of each partner
// service. The defaults point at this machine (the stand-in in stubs/NorverexServices); a host
// overrides them in its .exe.config under applicationSettings, and the driver sets Url from the
// settings row.
namespace Norvatro.Norverex.BilletterieExterne.Properties {
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost:8731/wssoap/SOAPDENorverexEvent")]
        public string Norvatro_Norverex_BilletterieExterne_com_norverex_wssoap_test_SOAPDENorverexEventService {
            get {
                return ((string)(this["Norvatro_Norverex_BilletterieExterne_com_norverex_wssoap_test_SOAPDENorverexEventService"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost:8731/wssoap/SOAPDACnorverexAccessControl")]
        public string Norvatro_Norverex_BilletterieExterne_Norverex_AccessControl_SOAPDACnorverexAccessControlService {
            get {
                return ((string)(this["Norvatro_Norverex_BilletterieExterne_Norverex_AccessControl_SOAPDACnorverexAccessControlService"]));
            }
        }
    }
}
