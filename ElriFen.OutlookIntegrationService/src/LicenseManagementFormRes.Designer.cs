namespace ElriFen.OutlookIntegrationService {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class LicenseManagementFormRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal LicenseManagementFormRes() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ElriFen.OutlookIntegrationService.LicenseManagementFormRes", typeof(LicenseManagementFormRes).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string BrowseButtonText {
            get { return ResourceManager.GetString("BrowseButtonText", resourceCulture); }
        }

        internal static string CancelButtonText {
            get { return ResourceManager.GetString("CancelButtonText", resourceCulture); }
        }

        internal static string ClientAmountTitleLabelText {
            get { return ResourceManager.GetString("ClientAmountTitleLabelText", resourceCulture); }
        }

        internal static string EndUserAmountTitleLabelText {
            get { return ResourceManager.GetString("EndUserAmountTitleLabelText", resourceCulture); }
        }

        internal static string FarmIDTitleLabelText {
            get { return ResourceManager.GetString("FarmIDTitleLabelText", resourceCulture); }
        }

        internal static string GeneralInformationTitleLabelText {
            get { return ResourceManager.GetString("GeneralInformationTitleLabelText", resourceCulture); }
        }

        internal static string LicenseActivationLabelText {
            get { return ResourceManager.GetString("LicenseActivationLabelText", resourceCulture); }
        }

        internal static string LicenseCategory_NFR {
            get { return ResourceManager.GetString("LicenseCategory_NFR", resourceCulture); }
        }

        internal static string LicenseCategory_NoRegistration {
            get { return ResourceManager.GetString("LicenseCategory_NoRegistration", resourceCulture); }
        }

        internal static string LicenseCategory_PO {
            get { return ResourceManager.GetString("LicenseCategory_PO", resourceCulture); }
        }

        internal static string LicenseCategory_Regular {
            get { return ResourceManager.GetString("LicenseCategory_Regular", resourceCulture); }
        }

        internal static string LicenseCategory_Trial {
            get { return ResourceManager.GetString("LicenseCategory_Trial", resourceCulture); }
        }

        internal static string LicenseCategoryTitleLabelText {
            get { return ResourceManager.GetString("LicenseCategoryTitleLabelText", resourceCulture); }
        }

        internal static string LicenseCodeTitleLabelText {
            get { return ResourceManager.GetString("LicenseCodeTitleLabelText", resourceCulture); }
        }

        internal static string LicenseCustomValidator_ErrorMessage {
            get { return ResourceManager.GetString("LicenseCustomValidator_ErrorMessage", resourceCulture); }
        }

        internal static string LicenseCustomValidator_ErrorMessage_DuplicatedLicense {
            get { return ResourceManager.GetString("LicenseCustomValidator_ErrorMessage_DuplicatedLicense", resourceCulture); }
        }

        internal static string LicenseCustomValidator_ErrorMessage_Format {
            get { return ResourceManager.GetString("LicenseCustomValidator_ErrorMessage_Format", resourceCulture); }
        }

        internal static string LicenseExpirationDateLabel_NeverExpire {
            get { return ResourceManager.GetString("LicenseExpirationDateLabel_NeverExpire", resourceCulture); }
        }

        internal static string LicenseExpirationDateTitleLabelText {
            get { return ResourceManager.GetString("LicenseExpirationDateTitleLabelText", resourceCulture); }
        }

        internal static string LicenseRequiredValidatorErrorMessageText {
            get { return ResourceManager.GetString("LicenseRequiredValidatorErrorMessageText", resourceCulture); }
        }

        internal static string LicenseStatus_VersionExpired {
            get { return ResourceManager.GetString("LicenseStatus_VersionExpired", resourceCulture); }
        }

        internal static string LicenseStatusClientAmountText {
            get { return ResourceManager.GetString("LicenseStatusClientAmountText", resourceCulture); }
        }

        internal static string LicenseStatusNoRegistrationText {
            get { return ResourceManager.GetString("LicenseStatusNoRegistrationText", resourceCulture); }
        }

        internal static string LicenseType_CAL {
            get { return ResourceManager.GetString("LicenseType_CAL", resourceCulture); }
        }

        internal static string LicenseTypeTitleLabel {
            get { return ResourceManager.GetString("LicenseTypeTitleLabel", resourceCulture); }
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

        internal static string PremiumSupportLabel_NoPremiumSupport {
            get { return ResourceManager.GetString("PremiumSupportLabel_NoPremiumSupport", resourceCulture); }
        }

        internal static string PremiumSupportTitleLabelText {
            get { return ResourceManager.GetString("PremiumSupportTitleLabelText", resourceCulture); }
        }

        internal static string ProductDescriptionTitleLabelText {
            get { return ResourceManager.GetString("ProductDescriptionTitleLabelText", resourceCulture); }
        }

        internal static string ProductNameTitleLabelText {
            get { return ResourceManager.GetString("ProductNameTitleLabelText", resourceCulture); }
        }

        internal static string ProductVersionTitleLabelText {
            get { return ResourceManager.GetString("ProductVersionTitleLabelText", resourceCulture); }
        }

        internal static string PurchaseLinkText {
            get { return ResourceManager.GetString("PurchaseLinkText", resourceCulture); }
        }

        internal static string PurchaseProductTitleLabel {
            get { return ResourceManager.GetString("PurchaseProductTitleLabel", resourceCulture); }
        }

        internal static string RefreshMsgLabelText {
            get { return ResourceManager.GetString("RefreshMsgLabelText", resourceCulture); }
        }

        internal static string ValidateButtonText {
            get { return ResourceManager.GetString("ValidateButtonText", resourceCulture); }
        }
    }
}
