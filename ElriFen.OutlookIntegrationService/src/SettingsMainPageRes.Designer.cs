namespace ElriFen.OutlookIntegrationService {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class SettingsMainPageRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal SettingsMainPageRes() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ElriFen.OutlookIntegrationService.SettingsMainPageRes", typeof(SettingsMainPageRes).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string Literal_Settings {
            get { return ResourceManager.GetString("Literal_Settings", resourceCulture); }
        }

        internal static string PageTitle {
            get { return ResourceManager.GetString("PageTitle", resourceCulture); }
        }

        internal static string PageTitleInArea {
            get { return ResourceManager.GetString("PageTitleInArea", resourceCulture); }
        }

        internal static string Settings_Link1 {
            get { return ResourceManager.GetString("Settings_Link1", resourceCulture); }
        }

        internal static string Settings_Link2 {
            get { return ResourceManager.GetString("Settings_Link2", resourceCulture); }
        }

        internal static string Settings_Link3 {
            get { return ResourceManager.GetString("Settings_Link3", resourceCulture); }
        }
    }
}
