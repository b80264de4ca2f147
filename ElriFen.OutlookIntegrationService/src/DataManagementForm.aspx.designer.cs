namespace ElriFen.OutlookIntegrationService {
    
    
    public partial class DataManagementForm {
        
        /// <summary>
        /// PageTitleEncodedLiteral control.
        /// </summary>
        protected global::Microsoft.SharePoint.WebControls.EncodedLiteral PageTitleEncodedLiteral;
        
        /// <summary>
        /// PageTitleInTitleAreaEncodedLiteral control.
        /// </summary>
        protected global::Microsoft.SharePoint.WebControls.EncodedLiteral PageTitleInTitleAreaEncodedLiteral;
        
        /// <summary>
        /// PageDescriptionEncodedLiteral control.
        /// </summary>
        protected global::Microsoft.SharePoint.WebControls.EncodedLiteral PageDescriptionEncodedLiteral;
        
        /// <summary>
        /// LicenseLink control.
        /// </summary>
        protected global::System.Web.UI.WebControls.HyperLink LicenseLink;
        
        /// <summary>
        /// LabelErrorMessage control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label LabelErrorMessage;
        
        /// <summary>
        /// ManagementSection control.
        /// </summary>
        protected global::Microsoft.SharePoint.WebControls.InputFormSection ManagementSection;
        
        /// <summary>
        /// ManagementSectionDescriptionEncodedLiteral control.
        /// </summary>
        protected global::Microsoft.SharePoint.WebControls.EncodedLiteral ManagementSectionDescriptionEncodedLiteral;
        
        /// <summary>
        /// ManagementSectionDescriptionEncodedLiteral2 control.
        /// </summary>
        protected global::Microsoft.SharePoint.WebControls.EncodedLiteral ManagementSectionDescriptionEncodedLiteral2;
        
        /// <summary>
        /// SiteInputForm control.
        /// </summary>
        protected global::Microsoft.SharePoint.WebControls.InputFormControl SiteInputForm;
        
        /// <summary>
        /// SiteColSelector control.
        /// </summary>
        protected global::Microsoft.SharePoint.WebControls.SiteAdministrationSelector SiteColSelector;
        
        /// <summary>
        /// AccountInputForm control.
        /// </summary>
        protected global::Microsoft.SharePoint.WebControls.InputFormControl AccountInputForm;
        
        /// <summary>
        /// SubmitButton control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Button SubmitButton;
        
        /// <summary>
        /// TestButton control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Button TestButton;
        
        /// <summary>
        /// UsernameLabel control.
        /// </summary>
        protected global::Microsoft.SharePoint.WebControls.EncodedLiteral UsernameLabel;
        
        /// <summary>
        /// UsernameTextBox control.
        /// </summary>
        protected global::Microsoft.SharePoint.WebControls.InputFormTextBox UsernameTextBox;
        
        /// <summary>
        /// UsernameRequiredFieldValidator control.
        /// </summary>
        protected global::Microsoft.SharePoint.WebControls.InputFormRequiredFieldValidator UsernameRequiredFieldValidator;
        
        /// <summary>
        /// PasswordLabel control.
        /// </summary>
        protected global::Microsoft.SharePoint.WebControls.EncodedLiteral PasswordLabel;
        
        /// <summary>
        /// PasswordTextBox control.
        /// </summary>
        protected global::ElriFen.OutlookIntegrationService.PasswordBox PasswordTextBox;
        
        /// <summary>
        /// OISettingsHyperLink control.
        /// </summary>
        protected global::System.Web.UI.WebControls.HyperLink OISettingsHyperLink;
        
        /// <summary>
        /// PageTitleLiteral control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal PageTitleLiteral;
    }
}
