namespace ElriFen.OutlookIntegrationService {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ClientManagementFormRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ClientManagementFormRes() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ElriFen.OutlookIntegrationService.ClientManagementFormRes", typeof(ClientManagementFormRes).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string ColumnHeaderActionText {
            get { return ResourceManager.GetString("ColumnHeaderActionText", resourceCulture); }
        }

        internal static string ColumnHeaderClientText {
            get { return ResourceManager.GetString("ColumnHeaderClientText", resourceCulture); }
        }

        internal static string ColumnHeaderHostNameText {
            get { return ResourceManager.GetString("ColumnHeaderHostNameText", resourceCulture); }
        }

        internal static string ColumnHeaderIPText {
            get { return ResourceManager.GetString("ColumnHeaderIPText", resourceCulture); }
        }

        internal static string ColumnHeaderRegisterDateText {
            get { return ResourceManager.GetString("ColumnHeaderRegisterDateText", resourceCulture); }
        }

        internal static string ColumnHeaderStatusText {
            get { return ResourceManager.GetString("ColumnHeaderStatusText", resourceCulture); }
        }

        internal static string ColumnNameActionText {
            get { return ResourceManager.GetString("ColumnNameActionText", resourceCulture); }
        }

        internal static string ColumnNameButtonText {
            get { return ResourceManager.GetString("ColumnNameButtonText", resourceCulture); }
        }

        internal static string ColumnNameClientCodeText {
            get { return ResourceManager.GetString("ColumnNameClientCodeText", resourceCulture); }
        }

        internal static string ColumnNameClientText {
            get { return ResourceManager.GetString("ColumnNameClientText", resourceCulture); }
        }

        internal static string ColumnNameHostNameText {
            get { return ResourceManager.GetString("ColumnNameHostNameText", resourceCulture); }
        }

        internal static string ColumnNameIPText {
            get { return ResourceManager.GetString("ColumnNameIPText", resourceCulture); }
        }

        internal static string ColumnNameRegisterDateText {
            get { return ResourceManager.GetString("ColumnNameRegisterDateText", resourceCulture); }
        }

        internal static string ColumnNameStatusText {
            get { return ResourceManager.GetString("ColumnNameStatusText", resourceCulture); }
        }

        internal static string NoClientText {
            get { return ResourceManager.GetString("NoClientText", resourceCulture); }
        }

        internal static string RegisterAction_Block {
            get { return ResourceManager.GetString("RegisterAction_Block", resourceCulture); }
        }

        internal static string RegisterAction_Unblock {
            get { return ResourceManager.GetString("RegisterAction_Unblock", resourceCulture); }
        }

        internal static string Registered {
            get { return ResourceManager.GetString("Registered", resourceCulture); }
        }

        internal static string RegisterStatus_Block {
            get { return ResourceManager.GetString("RegisterStatus_Block", resourceCulture); }
        }

        internal static string RegisterStatus_InvalidLicense {
            get { return ResourceManager.GetString("RegisterStatus_InvalidLicense", resourceCulture); }
        }

        internal static string RegisterStatus_Register {
            get { return ResourceManager.GetString("RegisterStatus_Register", resourceCulture); }
        }

        internal static string RegisterStatus_Trial {
            get { return ResourceManager.GetString("RegisterStatus_Trial", resourceCulture); }
        }

        internal static string RegisterStatus_Unregister {
            get { return ResourceManager.GetString("RegisterStatus_Unregister", resourceCulture); }
        }

        internal static string Unregistered {
            get { return ResourceManager.GetString("Unregistered", resourceCulture); }
        }
    }
}
