/*
 * Runs a Central Administration page that shows the license state of the product's SharePoint
 * feature and accepts a new license code. Each page event hands off to a private Internal_ method
 * wrapped in TryCatch2.Run. OnInit checks the caller's rights and loads the feature definition.
 * OnPreRender loads the license utility, registers client script, fills the texts and product
 * data, then fills either the trial or the CAL fields from the license summary. A Validate
 * postback adds the code before PreRender runs, so the same response already shows the new
 * summary.
 */
using System;
using System.Web;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security.Principal;
using System.Threading;
using System.DirectoryServices;

using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;
using Microsoft.SharePoint.WebControls;
using Microsoft.SharePoint.Utilities;

using ElriFen.Common.TryCatch;
using ElriFen.SharePoint;
using ElriFen.License;
using ElriFen.Web;

namespace ElriFen.OutlookIntegrationService
{
    /// <summary>
    /// Later steps read fields set by earlier ones: featureDefinition is set in OnInit, and
    /// licenseUtil is set by ManageLicense at the start of PreRender.
    /// </summary>
    public class LicenseManagementForm : PageBase
    {
        /// <summary>
        /// Page name and query-string keys exposed as public constants, so other pages can build
        /// links to this form.
        /// </summary>
        public static readonly string PageName = "ProductLicenseForm.aspx";

        /// <summary>
        /// Of these keys, only PAGE_FROM is read here; its value is compared with
        /// LicenseCenterMark.
        /// </summary>
        public static readonly string FEATURE_ID = "FeatureId";
        public static readonly string BUYNOW_URL = "BuyNowUrl";
        public static readonly string PRODUCT_VERSION = "Version";
        public static readonly string RELEASE_DATE = "Release";
        public static readonly string PAGE_FROM = "From";
        public static readonly string LicenseCenterMark = "lc";
        public static readonly string GET_USER_DETAIL = "GetUserDetail";
        public static readonly string SITE_COLLECTION_ID = "SitedId";
        /// <summary>
        /// Command names declared alongside the other constants; no code shown here reads them.
        /// </summary>
        private static readonly string CommandName_Activate = "Activate";
        private static readonly string CommandName_Deactivate = "Deactivate";

        // For client license page
        private static readonly string BackgroundPanelID = "backgroundDiv";
        /// <summary>
        /// Element ids and size passed to ElriFen_ShowClientManagement by the Detail link's
        /// onclick. The ids must match elements in the page markup.
        /// </summary>
        private static readonly string PopupPanelID = "popupDiv";
        private static readonly string PopupIframeID = "popupContentIframe";

        /// <summary>
        /// {0} is filled with ProjectGlobal.ProjectName, so the popup loads
        /// ClientManagementForm.aspx from the project's own _layouts folder.
        /// </summary>
        private static readonly string PopupIframeUrlFormat = "/_layouts/{0}/ClientManagementForm.aspx";
        private static readonly int PopupWidth = 810;
        private static readonly int PopupHeight = 560;

        protected string pageTitle;
        protected string pageTitleInArea;
        protected string pageDescription;

        protected SPFeature feature;

        /// <summary>
        /// Null until ManageLicense runs in PreRender. SetProductData and SetLicenseInfo read
        /// ClientCount from it, so they must run after ManageLicense.
        /// </summary>
        private LicenseUtilityEx licenseUtil;
        protected SPFeatureDefinition featureDefinition;

        protected Version productVersion;

        /// <summary>
        /// Filled from ProjectGlobal in OnInit, together with productVersion. The CAL branch passes
        /// both to IsProductVersionValid to decide whether the license covers this version.
        /// </summary>
        protected DateTime majorReleaseDate = DateTime.MinValue;

        /// <summary>
        /// Black is only a fallback. OnInit replaces it with the expiration label's own color, so
        /// the label can be set back after it was shown red.
        /// </summary>
        protected System.Drawing.Color defaultLabelColor = System.Drawing.Color.Black;

        /// <summary>
        /// True only when the query string has From=lc. It hides the Cancel button, which would
        /// otherwise redirect to the settings page.
        /// </summary>
        protected bool fromLicenseCenter;

        protected ElriFen.SharePoint.WebControls.SiteNavigatorControl NavigatorControl;
        protected Literal PageTitleLiteral;
        protected HyperLink LicenseCenterHyperLink;
        protected Label LicenseCenterLabel;
        protected Label GeneralInformationTitleLabel;
        protected Label LicenseActivationLabel;
        protected Label ProductNameTitleLabel;
        protected Label ProductNameLabel;
        protected Label ProductDescriptionTitleLabel;
        protected Label ProductDescriptionLabel;
        protected Label ProductVersionTitleLabel;
        protected Label ProductVersionLabel;
        protected Label LicenseTypeTitleLabel;
        protected Label LicenseTypeLabel;
        protected Label LicenseCategoryTitleLabel;
        protected Label LicenseCategoryLabel;
        protected Label LicenseExpirationDateTitleLabel;
        protected Label LicenseExpirationDateLabel;
        protected Label ServerCountTitleLabel;
        protected Label ServerCountLabel;
        protected Label PremiumSupportTitleLabel;
        protected Label PremiumSupportLabel;
        protected Label LicenseCodeTitleLabel;
        protected TextBox LicenseTextBox;
        protected Label FarmIDTitleLabel;
        protected Label FarmIDLabel;
        protected Label EndUserAmountTitleLabel;
        protected Label EndUserAmountLabel;
        protected Label ClientAmountTitleLabel;
        protected Label ClientAmountLabel;
        protected HyperLink DetailHyperLink;
        protected Label PurchaseProductTitleLabel;
        protected HyperLink PurchaseProductHyperLink;
        protected RequiredFieldValidator LicenseRequiredValidator;
        protected CustomValidator LicenseCustomValidator;
        protected Label LicenseMessageLabel;
        protected Button BrowseButton;
        protected Button ValidateButton;
        protected Button CancelButton;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // TryCatch2.Run wraps each Internal_ call. Base handlers run first and outside the
            // wrapper.
            TryCatch2.Run(delegate
            {
                this.Internal_OnInit(e);
            });
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            TryCatch2.Run(delegate
            {
                this.Internal_OnLoad(e);
            });
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            TryCatch2.Run(delegate
            {
                this.Internal_OnPreRender(e);
            });
        }

        #region Control Events

        /// <summary>
        /// Runs as a postback event after Load and before PreRender. This handler is not wrapped by
        /// TryCatch2, so exceptions other than the three caught below leave the handler.
        /// </summary>
        protected void ValidateButton_Click(object sender, EventArgs e)
        {
            LicenseUtilityEx licenseUtility = ProjectGlobal.GetLicenseUtilityEx(SPContext.Current.Site);

            bool trialLicense = licenseUtility.TrialLicense;
            long licenseCount = licenseUtility.License.Amount;

            string licenseText = this.LicenseTextBox.Text.Trim();

            try
            {
                // None means the feature manifest names no type, or names one that is not
                // recognized. In that case the type check is skipped and any code goes straight to
                // AddLicense.
                FeatureLicenseType acceptableLicenseType = GetAcceptableLicenseType(featureDefinition);

                if (acceptableLicenseType != FeatureLicenseType.None
                    && !FeatureLicenseManager.CheckIfLicenseTypeAcceptable(licenseText, acceptableLicenseType))
                {
                    throw new InvalidLicenseException();
                }

                // On success, a green message is shown. Each failure instead marks the custom
                // validator invalid with a message matching the exception type, so the error shows
                // next to the text box.
                FeatureLicenseManager.AddLicense(this.Site, featureDefinition.Id, licenseText);

                this.LicenseMessageLabel.Visible = true;
                this.LicenseMessageLabel.ForeColor = System.Drawing.Color.Green;
                this.LicenseMessageLabel.Text = LicenseManagementFormRes.RefreshMsgLabelText;

            }
            catch (DuplicatedLicenseException)
            {
                this.LicenseCustomValidator.IsValid = false;
                this.LicenseCustomValidator.ErrorMessage = LicenseManagementFormRes.LicenseCustomValidator_ErrorMessage_DuplicatedLicense;
            }
            catch (InvalidLicenseException)
            {
                this.LicenseCustomValidator.IsValid = false;
                this.LicenseCustomValidator.ErrorMessage = LicenseManagementFormRes.LicenseCustomValidator_ErrorMessage;
            }
            catch (FormatException)
            {
                this.LicenseCustomValidator.IsValid = false;
                this.LicenseCustomValidator.ErrorMessage = LicenseManagementFormRes.LicenseCustomValidator_ErrorMessage_Format;
            }
        }

        /// <summary>
        /// Reads the license type from featureDefinition's properties, not from the parameter. The
        /// match is exact and case sensitive against the enum names: "EnterpriseServer" gives
        /// EnterpriseServer, while "enterpriseserver" gives None.
        /// </summary>
        private FeatureLicenseType GetAcceptableLicenseType(SPFeatureDefinition sPFeatureDefinition)
        {
            
            if (featureDefinition.Properties[ElriFen.License.ProjectGlobal.FeatureKey_LicenseType] != null)
            {
                string s = featureDefinition.Properties[ElriFen.License.ProjectGlobal.FeatureKey_LicenseType].Value;

                if (s == FeatureLicenseType.StandardServer.ToString())
                {
                    return FeatureLicenseType.StandardServer;
                }

                if (s == FeatureLicenseType.EnterpriseServer.ToString())
                {
                    return FeatureLicenseType.EnterpriseServer;
                }

                if (s == FeatureLicenseType.PerSiteCollection.ToString())
                {
                    return FeatureLicenseType.PerSiteCollection;
                }

                if (s == FeatureLicenseType.CAL.ToString())
                {
                    return FeatureLicenseType.CAL;
                }

                return FeatureLicenseType.None;
            }
            else
            {
                //BE CAREFUL!! No prperty defined as feature properity, so accecpt any license type.
                //Just for compatible the previous module without properties in manifest.
                return FeatureLicenseType.None;
            }
        }

        /// <summary>
        /// Cancel leaves the page for the settings main page. SetControlVisibility hides this
        /// button when the page was opened from the license center.
        /// </summary>
        protected void CancelButton_Click(object sender, EventArgs e)
        {
            this.Redirect();
        }
        #endregion

        /// <summary>
        /// Runs the rights check first, so a caller who is not allowed is redirected before any
        /// feature lookup.
        /// </summary>
        private void Internal_OnInit(EventArgs e)
        {
            CheckUserRights();

            Guid featureID = ProjectGlobal.FeatureId;

            // Any exception from the farm lookup is swallowed and leaves featureDefinition null.
            // The null check below then sends the user to the SharePoint error page, naming the
            // missing id.
            try
            {
                this.featureDefinition = SPFarm.Local.FeatureDefinitions[featureID];
            }
            catch
            { }

            if (featureDefinition == null)
            {
                SPUtility.TransferToErrorPage(string.Format("Feature {0} Not Found.", featureID.ToString()));
            }

            productVersion = ProjectGlobal.ProductVersion;

            majorReleaseDate = ProjectGlobal.MajorVersionReleaseDate;

            // Fill hyper link
            this.PurchaseProductHyperLink.NavigateUrl = ProjectGlobal.BuyNowUrl;

            // Exact match only: From=lc sets the flag, while any other value or a missing key
            // leaves it false.
            fromLicenseCenter = this.Request.QueryString[LicenseManagementForm.PAGE_FROM] == LicenseManagementForm.LicenseCenterMark;

            System.Drawing.Color newColor = this.LicenseExpirationDateLabel.ForeColor;

            // Stores the color the markup gives the expiration label. The trial and CAL branches
            // restore it when an expiration date is still valid.
            defaultLabelColor = this.LicenseExpirationDateLabel.ForeColor;

            CentralAdminPageUtil.SelectApplicationManagementTab(this.Master);
        }

        private void Internal_OnLoad(EventArgs e)
        {

        }

        /// <summary>
        /// ManageLicense must come first, since SetProductData and SetLicenseInfo read licenseUtil.
        /// The summary is read here, after any Validate click, so it includes a license just added.
        /// </summary>
        private void Internal_OnPreRender(EventArgs e)
        {
            ManageLicense();
            RegisterJavascript();

            BuildPageNavigator();

            ApplyPageResource();

            SetProductData();

            FeatureLicense licenseSummary = FeatureLicenseManager.GetLicenseSummary(this.Site, featureDefinition.Id);

            // Trial summaries fill only category and expiration. Every other summary goes to
            // SetLicenseInfo, which fills labels only for CAL licenses.
            if (licenseSummary.LicenseCategory == FeatureLicenseCategory.Trial)
            {
                SetTrialLicenseInfo(licenseSummary);
            }
            else
            {
                SetLicenseInfo(licenseSummary);
            }

            this.SetControlVisibility(licenseSummary);
        }

        /// <summary>
        /// CAL licenses show type, premium support and end-user rows. Category and expiration rows
        /// show for CAL or trial. For other license types, all of these rows stay hidden.
        /// </summary>
        private void SetControlVisibility(FeatureLicense licenseSummary)
        {
            bool registeredUser = (licenseSummary.LicenseType == FeatureLicenseType.CAL);
            bool trialUser = licenseSummary.LicenseCategory == FeatureLicenseCategory.Trial;

            this.LicenseTypeTitleLabel.Visible = registeredUser;
            this.LicenseTypeLabel.Visible = registeredUser;

            this.LicenseCategoryTitleLabel.Visible = (registeredUser || trialUser);
            this.LicenseCategoryLabel.Visible = (registeredUser || trialUser);

            this.LicenseExpirationDateTitleLabel.Visible = (registeredUser || trialUser);
            this.LicenseExpirationDateLabel.Visible = (registeredUser || trialUser);

            this.PremiumSupportTitleLabel.Visible = registeredUser;
            this.PremiumSupportLabel.Visible = registeredUser;

            this.EndUserAmountTitleLabel.Visible = registeredUser;
            this.EndUserAmountLabel.Visible = registeredUser;

            // Clears any inline display style on the Detail link, so whether it shows depends on
            // its Visible flag.
            this.DetailHyperLink.Style.Add(HtmlTextWriterStyle.Display, "");

            this.CancelButton.Visible = !this.fromLicenseCenter;
        }

        private void SetTrialLicenseInfo(FeatureLicense licenseSummary)
        {
            if (licenseSummary.LicenseCategory == FeatureLicenseCategory.Trial)
            {
                this.LicenseCategoryLabel.Text = LicenseManagementForm.GetLicenseCategoryText(licenseSummary.LicenseCategory);

                // A date strictly between MinValue and MaxValue is a real date and is shown in
                // long form. It turns red when LicenseExpiredDateValid is false.
                if (licenseSummary.InvalidDate > DateTime.MinValue
                    && licenseSummary.InvalidDate < DateTime.MaxValue
                    && licenseSummary.LicenseCategory != FeatureLicenseCategory.Regular)
                {
                    this.LicenseExpirationDateLabel.Text = licenseSummary.InvalidDate.ToLongDateString();

                    if (!licenseSummary.LicenseExpiredDateValid)
                    {
                        this.LicenseExpirationDateLabel.ForeColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        this.LicenseExpirationDateLabel.ForeColor = defaultLabelColor;
                    }
                }
                else
                {
                    // No real date: with a license count of 0 the field stays blank; otherwise it
                    // reads as never expiring.
                    if (licenseSummary.LicenseCount == 0)
                    {
                        this.LicenseExpirationDateLabel.Text = string.Empty;
                    }
                    else
                    {
                        this.LicenseExpirationDateLabel.Text = LicenseManagementFormRes.LicenseExpirationDateLabel_NeverExpire;
                    }
                }
            }
        }

        /// <summary>
        /// Fills labels only for CAL licenses; other types leave them as they are. The expiration
        /// logic matches SetTrialLicenseInfo.
        /// </summary>
        private void SetLicenseInfo(FeatureLicense licenseSummary)
        {
            if (licenseSummary.LicenseType == FeatureLicenseType.CAL)
            {
                this.LicenseTypeLabel.Text = LicenseManagementFormRes.LicenseType_CAL;

                if (licenseSummary.LicenseCategory == FeatureLicenseCategory.Trial)
                {
                    this.LicenseTypeLabel.Text = string.Empty;
                }

                this.LicenseCategoryLabel.Text = LicenseManagementForm.GetLicenseCategoryText(licenseSummary.LicenseCategory);

                // Category None is shown in red; GetLicenseCategoryText turns it into the
                // no-registration text.
                if (licenseSummary.LicenseCategory == FeatureLicenseCategory.None)
                {
                    this.LicenseCategoryLabel.ForeColor = System.Drawing.Color.Red;
                }

                if (licenseSummary.InvalidDate > DateTime.MinValue
                    && licenseSummary.InvalidDate < DateTime.MaxValue
                    && licenseSummary.LicenseCategory != FeatureLicenseCategory.Regular)
                {
                    this.LicenseExpirationDateLabel.Text = licenseSummary.InvalidDate.ToLongDateString();

                    if (!licenseSummary.LicenseExpiredDateValid)
                    {
                        this.LicenseExpirationDateLabel.ForeColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        this.LicenseExpirationDateLabel.ForeColor = defaultLabelColor;
                    }
                }
                else
                {
                    if (licenseSummary.LicenseCount == 0)
                    {
                        this.LicenseExpirationDateLabel.Text = string.Empty;
                    }
                    else
                    {
                        this.LicenseExpirationDateLabel.Text = LicenseManagementFormRes.LicenseExpirationDateLabel_NeverExpire;
                    }
                }

                if (licenseSummary.HasPremiumSupport)
                {
                    this.PremiumSupportLabel.Text = licenseSummary.PremuimSupportExpireDate.ToLongDateString();
                }
                else
                {
                    this.PremiumSupportLabel.Text = LicenseManagementFormRes.PremiumSupportLabel_NoPremiumSupport;
                }

                // A license that does not cover this product version overrides the amount display
                // with a red version-expired message.
                if (!licenseSummary.IsProductVersionValid(this.productVersion, this.majorReleaseDate))
                {
                    this.EndUserAmountLabel.Text = LicenseManagementFormRes.LicenseStatus_VersionExpired;
                    this.EndUserAmountLabel.ForeColor = System.Drawing.Color.Red;
                }
                else
                {
                    // The amount is shown in red when fewer end users are licensed than
                    // licenseUtil counts as clients. For example, Amount 50 with 60 clients is
                    // red, and 50 with 50 is green. An amount of zero or less shows the red
                    // no-registration text instead.
                    if (licenseSummary.Amount > 0)
                    {
                        this.EndUserAmountLabel.Text = string.Format(LicenseManagementFormRes.LicenseStatusClientAmountText, licenseSummary.Amount.ToString());

                        if (licenseSummary.Amount < this.licenseUtil.ClientCount)
                        {
                            this.EndUserAmountLabel.ForeColor = System.Drawing.Color.Red;
                        }
                        else
                        {
                            this.EndUserAmountLabel.ForeColor = System.Drawing.Color.Green;
                        }
                    }
                    else
                    {
                        this.EndUserAmountLabel.ForeColor = System.Drawing.Color.Red;
                        this.EndUserAmountLabel.Text = LicenseManagementFormRes.LicenseStatusNoRegistrationText;
                    }
                }
            }
        }

        /// <summary>
        /// None and any category not listed fall to the default no-registration text.
        /// </summary>
        private static string GetLicenseCategoryText(FeatureLicenseCategory featureLicenseCategory)
        {
            switch (featureLicenseCategory)
            {
                case FeatureLicenseCategory.Regular:
                    return LicenseManagementFormRes.LicenseCategory_Regular;
                case FeatureLicenseCategory.Trial:
                    return LicenseManagementFormRes.LicenseCategory_Trial;
                case FeatureLicenseCategory.PO:
                    return LicenseManagementFormRes.LicenseCategory_PO;
                case FeatureLicenseCategory.NFR:
                    return LicenseManagementFormRes.LicenseCategory_NFR;
                default:
                    return LicenseManagementFormRes.LicenseCategory_NoRegistration;
            }
        }

        private void SetProductData()
        {
            // Format "B" writes the farm GUID in braces, so administrators can quote it when
            // requesting a license.
            this.FarmIDLabel.Text = SPFarm.Local.Id.ToString("B");

            //Will store the license code to this TextBox.
            this.LicenseTextBox.Text = string.Empty;

            string title = featureDefinition.GetTitle(Thread.CurrentThread.CurrentUICulture);
            string description = featureDefinition.GetDescription(Thread.CurrentThread.CurrentUICulture);

            string productName = title;
            string productVersion = string.Empty;

            string productDecription = FeatureUtility.GetProductDescription(description);

            // The out parameters replace the defaults set above, so the name and version come from
            // splitting the localized feature title.
            FeatureUtility.GetProductNameAndVersion(title, out productName, out productVersion);
            this.ProductNameLabel.Text = productName;
            this.ProductDescriptionLabel.Text = productDecription;
            this.ProductVersionLabel.Text = productVersion;

            this.PurchaseProductHyperLink.Text = string.Format(LicenseManagementFormRes.PurchaseLinkText, productName);

            // Needs licenseUtil, so this method must run after ManageLicense.
            this.ClientAmountLabel.Text = string.Format(LicenseManagementFormRes.LicenseStatusClientAmountText, this.licenseUtil.ClientCount);
        }

        /// <summary>
        /// Sets all static captions from the LicenseManagementFormRes resources on every render.
        /// The page title fields feed the page markup.
        /// </summary>
        private void ApplyPageResource()
        {
            pageTitle = LicenseManagementFormRes.PageTitleText;
            pageTitleInArea = LicenseManagementFormRes.PageTitleInAreaText;
            pageDescription = LicenseManagementFormRes.PageDescriptionText;

            this.GeneralInformationTitleLabel.Text = LicenseManagementFormRes.GeneralInformationTitleLabelText;

            this.LicenseActivationLabel.Text = LicenseManagementFormRes.LicenseActivationLabelText;

            this.ProductNameTitleLabel.Text = LicenseManagementFormRes.ProductNameTitleLabelText;
            this.ProductDescriptionTitleLabel.Text = LicenseManagementFormRes.ProductDescriptionTitleLabelText;
            this.ProductVersionTitleLabel.Text = LicenseManagementFormRes.ProductVersionTitleLabelText;

            this.LicenseTypeTitleLabel.Text = LicenseManagementFormRes.LicenseTypeTitleLabel;
            this.LicenseCategoryTitleLabel.Text = LicenseManagementFormRes.LicenseCategoryTitleLabelText;
            this.LicenseExpirationDateTitleLabel.Text = LicenseManagementFormRes.LicenseExpirationDateTitleLabelText;
            this.PremiumSupportTitleLabel.Text = LicenseManagementFormRes.PremiumSupportTitleLabelText;
            this.LicenseCodeTitleLabel.Text = LicenseManagementFormRes.LicenseCodeTitleLabelText;
            this.FarmIDTitleLabel.Text = LicenseManagementFormRes.FarmIDTitleLabelText;
            this.EndUserAmountTitleLabel.Text = LicenseManagementFormRes.EndUserAmountTitleLabelText;
            this.ClientAmountTitleLabel.Text = LicenseManagementFormRes.ClientAmountTitleLabelText;
            this.PurchaseProductTitleLabel.Text = LicenseManagementFormRes.PurchaseProductTitleLabel;

            // Sets the buy link again with the same value OnInit set.
            this.PurchaseProductHyperLink.NavigateUrl = ProjectGlobal.BuyNowUrl;

            this.LicenseRequiredValidator.ErrorMessage = LicenseManagementFormRes.LicenseRequiredValidatorErrorMessageText;

            this.ValidateButton.Text = LicenseManagementFormRes.ValidateButtonText;
            this.BrowseButton.Text = LicenseManagementFormRes.BrowseButtonText;
            this.CancelButton.Text = LicenseManagementFormRes.CancelButtonText;
        }

        private void BuildPageNavigator()
        {
        }

        private void BuildSiteMapControl()
        {
        }

        /// <summary>
        /// All four conditions must hold: the Web and its current user exist, the user is a farm
        /// administrator, and the site belongs to the administration web application. Otherwise the
        /// user is redirected to AccessDenied, with the current path and query URL-encoded as
        /// Source.
        /// </summary>
        private void CheckUserRights()
        {
            bool isFarmAdmin = SPFarm.Local.CurrentUserIsAdministrator();

            bool isAdministrationSite = Site.WebApplication.IsAdministrationWebApplication;

            // If current user dont have the permission to browse the site or it's not administrator of farm and admin site
            if (base.Web == null || base.Web.CurrentUser == null
                || !isFarmAdmin || !isAdministrationSite)
            {
                Context.Response.Redirect(String.Format("{0}_layouts/AccessDenied.aspx?Source={1}",
                    SPContext.Current.Site.ServerRelativeUrl, HttpUtility.UrlPathEncode(Context.Request.Url.PathAndQuery.ToString())));
            }
        }

        private void ManageLicense()
        {
            this.licenseUtil = ProjectGlobal.GetLicenseUtility(this.Site);
        }

        /// <summary>
        /// The jQuery include is registered under a fixed key, and the page script under that key
        /// plus a suffix. This keeps the two includes apart and prevents duplicates within the
        /// page.
        /// </summary>
        private void RegisterJavascript()
        {
            Type clientIntegrationPageType = this.GetType();

            string jqueryKey = "OutlookIntegrationJavaScript";

            string relativePath = string.Format("/_layouts/{0}/Scripts/jquery-1.3.2.js", ProjectGlobal.ProjectName);
            string url = UrlUtility.MakeSuffixedJavascriptUrl(relativePath, typeof(LicenseManagementForm).Assembly);

            Page.ClientScript.RegisterClientScriptInclude(jqueryKey, url);

            relativePath = string.Format("/_layouts/{0}/Scripts/LicenseSettings.js", ProjectGlobal.ProjectName);
            url = UrlUtility.MakeSuffixedJavascriptUrl(relativePath, typeof(LicenseManagementForm).Assembly);
            Page.ClientScript.RegisterClientScriptInclude(jqueryKey + "LicenseSettings", url);

            // The argument order must match the client function ElriFen_ShowClientManagement:
            // background, popup, width, height, iframe id, url, title.
            this.DetailHyperLink.Attributes["onclick"] =
                string.Format("javascript:ElriFen_ShowClientManagement(this, '{0}', '{1}'," +
                    " {2}, {3}, '{4}', '{5}', '{6}');",
                    new object[] { BackgroundPanelID, PopupPanelID, PopupWidth, PopupHeight,
                        PopupIframeID, string.Format(PopupIframeUrlFormat, ProjectGlobal.ProjectName),
                        "Client Management"});

            this.DetailHyperLink.Visible = false;

            // Doubled braces in the format string become literal braces in the script. Before the
            // postback, the script hides any earlier status message, if the label is present.
            this.ValidateButton.OnClientClick = string.Format("var label=document.getElementById('{0}');if(label!=undefined){{label.style.display='none';}}", LicenseMessageLabel.ClientID);
            // Clicks the file input inside the hidden iframe; return false stops the Browse button
            // from posting back.
            this.BrowseButton.OnClientClick = "document.getElementById('hiddenframe').contentWindow.document.getElementById('LicenseFileUpload').click(); return false;";

            // frameload, which the iframe presumably calls after loading, does two things. In
            // Firefox it shows the iframe and hides the Browse button. In all browsers it copies
            // the iframe's LicenseCodeTextBox value into LicenseTextBox, ready for Validate.
            string script = "function frameload(){ if(isFirefox=navigator.userAgent.indexOf('Firefox')>0){ " +
                string.Format("document.getElementById('hiddenframe').style.display = 'block'; document.getElementById('{0}').style.display='none'; }}", this.BrowseButton.ClientID) +
                string.Format("document.getElementById('{0}').value = document.getElementById('hiddenframe').contentWindow.document.getElementById('LicenseCodeTextBox').value; }}", this.LicenseTextBox.ClientID);

            // The script text is also used as its registration key, so identical text is
            // registered only once per page.
            Page.ClientScript.RegisterClientScriptBlock(this.GetType(), script,
                script, true);
        }

        private void Redirect()
        {
            // TrimEnd removes a trailing slash before the fixed path is appended. A Web URL ending
            // in "/" therefore does not produce a double slash.
            this.Response.Redirect(base.Web.Url.TrimEnd('/') + "/_admin/ElriFen.OutlookIntegrationService/SettingsMainPage.aspx");
        }
    }
}
