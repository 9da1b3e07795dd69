namespace LibraryTracker.Properties;

[global::System.Runtime.CompilerServices.CompilerGenerated]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.3.0.0")]
internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
{
    private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

    public static Settings Default
    {
        get
        {
            return defaultInstance;
        }
    }
    [global::System.Configuration.UserScopedSettingAttribute]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("")]
    public string Theme {
        get {
            return ((string)(this["Theme"]));
        }
        set {
            this["Theme"] = value;
        }
    }

    [global::System.Configuration.UserScopedSettingAttribute]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("10")]
    public float FontSize {
        get {
            return ((float)(this["FontSize"]));
        }
        set {
            this["FontSize"] = value;
        }
    }

    [global::System.Configuration.UserScopedSettingAttribute]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("0")]
    public int AccentColorArgb {
        get {
            return ((int)(this["AccentColorArgb"]));
        }
        set {
            this["AccentColorArgb"] = value;
        }
    }
}
