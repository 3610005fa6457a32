namespace VisionUpdate.Properties {
    
    
    /// <summary>
    /// The updater's settings: the address of the update service (VConnect). VisionUpdate.exe.config
    /// (applicationSettings/VisionUpdate.Properties.Settings) points it elsewhere, e.g. at a stand-in on 127.0.0.1.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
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
        [global::System.Configuration.DefaultSettingValueAttribute("http://updates.vendor.example/vconnect/VConnect.asmx")]
        public string VisionUpdate_vconnect_VConnect {
            get {
                return ((string)(this["VisionUpdate_vconnect_VConnect"]));
            }
        }
    }
}
