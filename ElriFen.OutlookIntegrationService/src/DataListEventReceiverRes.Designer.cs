namespace ElriFen.OutlookIntegrationService {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class DataListEventReceiverRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal DataListEventReceiverRes() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ElriFen.OutlookIntegrationService.DataListEventReceiverRes", typeof(DataListEventReceiverRes).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string ErrorMessage_LicenseInvalid {
            get { return ResourceManager.GetString("ErrorMessage_LicenseInvalid", resourceCulture); }
        }

        internal static string ErrorMessage_LicenseAmountExceeded {
            get { return ResourceManager.GetString("ErrorMessage_LicenseAmountExceeded", resourceCulture); }
        }
    }
}
