namespace MiroMex.Properties {
    
    
    /// <summary>
    /// The application settings of the Admin proxy. MiroMex_net_interfax_ws_Admin is the service URL the Admin
    /// constructor reads; the host program's config file sets it under
    /// applicationSettings/MiroMex.Properties.Settings (see app.config).
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1/Admin.asmx")]
        public string MiroMex_net_interfax_ws_Admin {
            get {
                return ((string)(this["MiroMex_net_interfax_ws_Admin"]));
            }
        }
    }
}
