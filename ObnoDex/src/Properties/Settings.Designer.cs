namespace ObnoDex.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string RNDCryptProvider {
            get {
                return ((string)(this["RNDCryptProvider"]));
            }
            set {
                this["RNDCryptProvider"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("AesManaged")]
        public string ProtectionKeyAlgStr {
            get {
                return ((string)(this["ProtectionKeyAlgStr"]));
            }
            set {
                this["ProtectionKeyAlgStr"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Talterio_KeyContainer")]
        public string KeyContainer {
            get {
                return ((string)(this["KeyContainer"]));
            }
            set {
                this["KeyContainer"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CBC")]
        public global::System.Security.Cryptography.CipherMode ProtectionCipherMode {
            get {
                return ((global::System.Security.Cryptography.CipherMode)(this["ProtectionCipherMode"]));
            }
            set {
                this["ProtectionCipherMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("PKCS7")]
        public global::System.Security.Cryptography.PaddingMode ProtectionPaddingMode {
            get {
                return ((global::System.Security.Cryptography.PaddingMode)(this["ProtectionPaddingMode"]));
            }
            set {
                this["ProtectionPaddingMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool RandomIV {
            get {
                return ((bool)(this["RandomIV"]));
            }
            set {
                this["RandomIV"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("256")]
        public int ProtectionKeyBits {
            get {
                return ((int)(this["ProtectionKeyBits"]));
            }
            set {
                this["ProtectionKeyBits"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("64")]
        public uint PasswordDeriveSaltBytes {
            get {
                return ((uint)(this["PasswordDeriveSaltBytes"]));
            }
            set {
                this["PasswordDeriveSaltBytes"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("4")]
        public uint BuffNum {
            get {
                return ((uint)(this["BuffNum"]));
            }
            set {
                this["BuffNum"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("8388608")]
        public uint BuffSize {
            get {
                return ((uint)(this["BuffSize"]));
            }
            set {
                this["BuffSize"] = value;
            }
        }
    }
}
