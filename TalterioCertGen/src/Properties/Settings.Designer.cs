namespace Talterio.CertGen.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CN={0}, DC=Talterio, C=JP")]
        public string SubjectDNFmt {
            get {
                return ((string)(this["SubjectDNFmt"]));
            }
            set {
                this["SubjectDNFmt"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CN=TalterioRootCA_{0}, DC=Talterio, C=JP")]
        public string RootDNFmt {
            get {
                return ((string)(this["RootDNFmt"]));
            }
            set {
                this["RootDNFmt"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AddGuidRootDN {
            get {
                return ((bool)(this["AddGuidRootDN"]));
            }
            set {
                this["AddGuidRootDN"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Microsoft Enhanced Cryptographic Provider v1.0")]
        public string ProviderName {
            get {
                return ((string)(this["ProviderName"]));
            }
            set {
                this["ProviderName"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("kb2048")]
        public global::Talterio.CapiLib.RsaKeyBits KeyBits {
            get {
                return ((global::Talterio.CapiLib.RsaKeyBits)(this["KeyBits"]));
            }
            set {
                this["KeyBits"] = value;
            }
        }
    }
}
