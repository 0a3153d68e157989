namespace Talterio.Properties {
    
    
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
        public global::System.Collections.Specialized.StringCollection ConfigSetNames {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["ConfigSetNames"]));
            }
            set {
                this["ConfigSetNames"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <string>個人</string>\r\n  <string>My</string>\r\n  <string>ほかの人</string>\r\n  <string>AddressBook</string>\r\n</ArrayOfString>")]
        public global::System.Collections.Specialized.StringCollection StoreNames {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["StoreNames"]));
            }
            set {
                this["StoreNames"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::ObnoDex.WrapKeyList WrapKeyList {
            get {
                return ((global::ObnoDex.WrapKeyList)(this["WrapKeyList"]));
            }
            set {
                this["WrapKeyList"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Details")]
        public global::System.Windows.Forms.View CertViewType {
            get {
                return ((global::System.Windows.Forms.View)(this["CertViewType"]));
            }
            set {
                this["CertViewType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Details")]
        public global::System.Windows.Forms.View WrapKeyViewType {
            get {
                return ((global::System.Windows.Forms.View)(this["WrapKeyViewType"]));
            }
            set {
                this["WrapKeyViewType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(".anc")]
        public string TalterioExtention {
            get {
                return ((string)(this["TalterioExtention"]));
            }
            set {
                this["TalterioExtention"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("現在のユーザー")]
        public string SelectedStoreLocation {
            get {
                return ((string)(this["SelectedStoreLocation"]));
            }
            set {
                this["SelectedStoreLocation"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("個人")]
        public string SelectedStoreName {
            get {
                return ((string)(this["SelectedStoreName"]));
            }
            set {
                this["SelectedStoreName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("explorer.exe")]
        public string OpenFolderCmd {
            get {
                return ((string)(this["OpenFolderCmd"]));
            }
            set {
                this["OpenFolderCmd"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("AES(マネージド実装) ※推奨")]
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
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ConfigFormSelectedTab {
            get {
                return ((int)(this["ConfigFormSelectedTab"]));
            }
            set {
                this["ConfigFormSelectedTab"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UseMachinContextOnBuiltChain {
            get {
                return ((bool)(this["UseMachinContextOnBuiltChain"]));
            }
            set {
                this["UseMachinContextOnBuiltChain"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("NoCheck")]
        public global::System.Security.Cryptography.X509Certificates.X509RevocationMode CertificateChainRevocationMode {
            get {
                return ((global::System.Security.Cryptography.X509Certificates.X509RevocationMode)(this["CertificateChainRevocationMode"]));
            }
            set {
                this["CertificateChainRevocationMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ExcludeRoot")]
        public global::System.Security.Cryptography.X509Certificates.X509RevocationFlag CertificateChainRevokationFlag {
            get {
                return ((global::System.Security.Cryptography.X509Certificates.X509RevocationFlag)(this["CertificateChainRevokationFlag"]));
            }
            set {
                this["CertificateChainRevokationFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CreateSameDir {
            get {
                return ((bool)(this["CreateSameDir"]));
            }
            set {
                this["CreateSameDir"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ExpandSameDir {
            get {
                return ((bool)(this["ExpandSameDir"]));
            }
            set {
                this["ExpandSameDir"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool RestoreFileDate {
            get {
                return ((bool)(this["RestoreFileDate"]));
            }
            set {
                this["RestoreFileDate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool OverwriteOnExpand {
            get {
                return ((bool)(this["OverwriteOnExpand"]));
            }
            set {
                this["OverwriteOnExpand"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool OpenDirAfterExpand {
            get {
                return ((bool)(this["OpenDirAfterExpand"]));
            }
            set {
                this["OpenDirAfterExpand"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UsePasswordDerive {
            get {
                return ((bool)(this["UsePasswordDerive"]));
            }
            set {
                this["UsePasswordDerive"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AskWrapKeyAtCreate {
            get {
                return ((bool)(this["AskWrapKeyAtCreate"]));
            }
            set {
                this["AskWrapKeyAtCreate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CompressionOn {
            get {
                return ((bool)(this["CompressionOn"]));
            }
            set {
                this["CompressionOn"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DeleteAfterArchived {
            get {
                return ((bool)(this["DeleteAfterArchived"]));
            }
            set {
                this["DeleteAfterArchived"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ZeroClearBeforeDeleteFile {
            get {
                return ((bool)(this["ZeroClearBeforeDeleteFile"]));
            }
            set {
                this["ZeroClearBeforeDeleteFile"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowOnlyValidCertificate {
            get {
                return ((bool)(this["ShowOnlyValidCertificate"]));
            }
            set {
                this["ShowOnlyValidCertificate"] = value;
            }
        }
    }
}
