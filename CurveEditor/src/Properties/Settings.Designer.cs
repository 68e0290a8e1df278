namespace CurveEditor.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "8.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("MyCurves")]
        [global::System.Configuration.SettingsDescriptionAttribute("Default directory to save/open files to/from")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string DefaultCurveDir {
            get {
                return ((string)(this["DefaultCurveDir"]));
            }
            set {
                this["DefaultCurveDir"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Configuration.SettingsDescriptionAttribute("Default ComPort to use.")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int ComPort {
            get {
                return ((int)(this["ComPort"]));
            }
            set {
                this["ComPort"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("57600")]
        [global::System.Configuration.SettingsDescriptionAttribute("Default Baud Rate to use")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int BaudRate {
            get {
                return ((int)(this["BaudRate"]));
            }
            set {
                this["BaudRate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("110")]
        [global::System.Configuration.SettingsDescriptionAttribute("Default Com Parity. 101-Even, 110-None,  111-Odd")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public byte Parity {
            get {
                return ((byte)(this["Parity"]));
            }
            set {
                this["Parity"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Configuration.SettingsDescriptionAttribute("Default Relay Address")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public byte RelayAddress {
            get {
                return ((byte)(this["RelayAddress"]));
            }
            set {
                this["RelayAddress"] = value;
            }
        }
    }
}
