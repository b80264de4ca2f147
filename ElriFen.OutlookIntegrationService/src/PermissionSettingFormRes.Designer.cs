namespace ElriFen.OutlookIntegrationService {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class PermissionSettingFormRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal PermissionSettingFormRes() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ElriFen.OutlookIntegrationService.PermissionSettingFormRes", typeof(PermissionSettingFormRes).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string CancelButtonText {
            get { return ResourceManager.GetString("CancelButtonText", resourceCulture); }
        }

        internal static string ClosingPageWarningMessageText {
            get { return ResourceManager.GetString("ClosingPageWarningMessageText", resourceCulture); }
        }

        internal static string ColumnHeaderDescriptionText {
            get { return ResourceManager.GetString("ColumnHeaderDescriptionText", resourceCulture); }
        }

        internal static string ColumnHeaderEnabledText {
            get { return ResourceManager.GetString("ColumnHeaderEnabledText", resourceCulture); }
        }

        internal static string ColumnHeaderNameText {
            get { return ResourceManager.GetString("ColumnHeaderNameText", resourceCulture); }
        }

        internal static string ColumnHeaderPermissionText {
            get { return ResourceManager.GetString("ColumnHeaderPermissionText", resourceCulture); }
        }

        internal static string DocumentLibraryHeaderText {
            get { return ResourceManager.GetString("DocumentLibraryHeaderText", resourceCulture); }
        }

        internal static string EmailDestinationSettingsDescriptionText {
            get { return ResourceManager.GetString("EmailDestinationSettingsDescriptionText", resourceCulture); }
        }

        internal static string ListsHeaderText {
            get { return ResourceManager.GetString("ListsHeaderText", resourceCulture); }
        }

        internal static string NoDocumentLibraryWarningMessageText {
            get { return ResourceManager.GetString("NoDocumentLibraryWarningMessageText", resourceCulture); }
        }

        internal static string NoListsWarningMessageText {
            get { return ResourceManager.GetString("NoListsWarningMessageText", resourceCulture); }
        }

        internal static string NoPictureLibraryWarningMessageText {
            get { return ResourceManager.GetString("NoPictureLibraryWarningMessageText", resourceCulture); }
        }

        internal static string OKButtonText {
            get { return ResourceManager.GetString("OKButtonText", resourceCulture); }
        }

        internal static string PageDescriptionText {
            get { return ResourceManager.GetString("PageDescriptionText", resourceCulture); }
        }

        internal static string PageTitleInAreaText {
            get { return ResourceManager.GetString("PageTitleInAreaText", resourceCulture); }
        }

        internal static string PageTitleText {
            get { return ResourceManager.GetString("PageTitleText", resourceCulture); }
        }

        internal static string PictureLibraryHeaderText {
            get { return ResourceManager.GetString("PictureLibraryHeaderText", resourceCulture); }
        }

        internal static string PopupCloseButtonText {
            get { return ResourceManager.GetString("PopupCloseButtonText", resourceCulture); }
        }

        internal static string PopupClosingWarningMessageText {
            get { return ResourceManager.GetString("PopupClosingWarningMessageText", resourceCulture); }
        }

        internal static string PopupTitleText {
            get { return ResourceManager.GetString("PopupTitleText", resourceCulture); }
        }

        internal static string SiteSettingsNameText {
            get { return ResourceManager.GetString("SiteSettingsNameText", resourceCulture); }
        }

        internal static string SiteSettingsUrlText {
            get { return ResourceManager.GetString("SiteSettingsUrlText", resourceCulture); }
        }
    }
}
