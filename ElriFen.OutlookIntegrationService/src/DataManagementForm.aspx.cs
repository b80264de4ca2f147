/*
 * Settings page for choosing the site collection that holds client data and the account used for
 * it; from here the client list can also be opened or the configuration cleared. OnInit reads the
 * stored configuration once and then redirects to the list's default view, clears the
 * configuration, or prefills the form. When there is no configuration or the list is gone, the
 * page redirects to itself with an empty SiteId, which stops further redirects and lets
 * ShowNoListMessage explain a missing list. Submit validates the fields, passes the new and
 * initial configurations to ConfigrationLogic and transfers to a success or error page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Microsoft.SharePoint.WebControls;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;
using Microsoft.SharePoint.Utilities;

using ElriFen.Common;
using ElriFen.Common.Log;
using ElriFen.License;
using ElriFen.OutlookIntegrationService.BL;
using ElriFen.OutlookIntegrationService.Model;
using ElriFen.SharePoint;
using ElriFen.Common.Localization;

namespace ElriFen.OutlookIntegrationService
{
    public partial class DataManagementForm : PageBase
    {
        #region Private Fields
        /// <summary>
        /// An empty SiteId value marks a request produced by RedirectToConfiguateNewList. OnInit
        /// redirects only when the value is missing entirely, so the redirected request does not
        /// redirect again.
        /// </summary>
        private const string SiteIdParameter = "SiteId";
        private const string OperationParameter = "op";
        private const string ManageClient = "mc";
        private const string ClearStorageData = "clearData";
        private const string EmptyAccountValue = "empty";
        private const string NoListKey = "listnotfound";
        /// <summary>
        /// Read once per request in OnInit. It is the baseline passed to SubmitConfigData and the
        /// source for prefilling, the list check and the license link; null when nothing is stored.
        /// </summary>
        private ClientStorageConfiguration initialConfig;
        #endregion

        #region Override Methods
        /// <summary>
        /// Picks the mode from the op query value: mc opens the client list, clearData wipes the
        /// configuration on the page's own postback, anything else shows the settings form.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            initialConfig = ConfigrationLogic.GetConfigData();
            if (Page.Request.QueryString[OperationParameter] == ManageClient)
            {
                RedirectToClient(initialConfig);
            }
            else if (Page.Request.QueryString[OperationParameter] == ClearStorageData && Page.IsPostBack && SPUtility.ValidateFormDigest())
            {
                // The form digest of this postback is validated above, so the update needs no
                // further check.
                SPContext.Current.Web.AllowUnsafeUpdates = true;
                // Null is handed to UpdateConfigData, and RedirectToClient(null) then redirects to
                // the settings form with an empty SiteId.
                ConfigrationLogic.UpdateConfigData(null);
                RedirectToClient(null);
            }
            else
            {
                SiteColSelector.NoSelectionText = DataManagementFormRes.SiteNoSelectionText;
                if (initialConfig != null)
                {
                    // The selector is preset and the list checked only when SiteId is absent;
                    // after a redirect, the empty SiteId leaves the selector unset. Username and
                    // password are filled on postbacks too, but posted values load after init and
                    // replace them.
                    if (Page.Request.QueryString[SiteIdParameter] == null)
                    {
                        CheckListExistance();
                        SiteColSelector.CurrentId = initialConfig.SiteCollectionId.ToString();
                    }
                    UsernameTextBox.Text = initialConfig.Username;
                    PasswordTextBox.Text = initialConfig.Password;
                }
                else
                {
                    if (Page.Request.QueryString[SiteIdParameter] == null)
                    {
                        // With no stored configuration and no SiteId, the page redirects to itself
                        // without the no-list message.
                        RedirectToConfiguateNewList(false);
                    }
                }
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {


        }

        /// <summary>
        /// CollectSettings starts from null, so it builds a fresh configuration. An exception from
        /// SubmitConfigData becomes a failure carrying its message, so every valid submission ends
        /// on the success or error page; invalid fields only set LabelErrorMessage and keep the
        /// form.
        /// </summary>
        protected void SubmitButton_Click(object sender, EventArgs e)
        {
            ClientStorageConfiguration config = null;
            string message;
            if (CollectSettings(ref config, out message))
            {
                bool isSuccess = true;
                try
                {
                    isSuccess = ConfigrationLogic.SubmitConfigData(config, initialConfig, out message);
                }
                catch (Exception exception)
                {
                    isSuccess = false;
                    message = exception.Message;
                }
                if (isSuccess)
                {
                    SPUtility.TransferToSuccessPage(message, "/_admin/ElriFen.OutlookIntegrationService/SettingsMainPage.aspx", string.Empty, string.Empty);
                }
                else
                {
                    SPUtility.TransferToErrorPage(message);
                }
            }
            else
            {
                LabelErrorMessage.Text = message;
            }
        }

        /// <summary>
        /// Texts are set at prerender on every request, after any click handler has run.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            SetPageResource();
            SetLicenseLinkVisibility();
            ShowNoListMessage();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Opens the configured web with elevated privileges and looks up the configured list by
        /// id. Any exception, including an unreachable site or web, counts as a missing list and
        /// redirects with the no-list message.
        /// </summary>
        private void CheckListExistance()
        {
            // Elevate for administration everyday uses.
            SecurityUtility.CodeToRunElevatedWithWeb codeToRun = null;
            {
                bool hasList = true;
                try
                {
                    Guid siteId = initialConfig.SiteCollectionId;
                    Guid webId = initialConfig.WebId;
                    if (codeToRun == null) codeToRun = new SecurityUtility.CodeToRunElevatedWithWeb(delegateWeb =>
                    {
                        SPList list = delegateWeb.Lists.GetList(initialConfig.ListId, false);
                        hasList = (list != null);
                    });
                    SecurityUtility.RunWithElevatedPrivileges(siteId, webId, codeToRun);
                }
                catch
                {
                    hasList = false;
                }
                if (!hasList)
                {
                    RedirectToConfiguateNewList(true);
                }
            }
        }

        private void SetPageResource()
        {
            PageTitleEncodedLiteral.Text = DataManagementFormRes.PageTitle;
            PageTitleInTitleAreaEncodedLiteral.Text = DataManagementFormRes.PageTitleInTitleArea;
            PageDescriptionEncodedLiteral.Text = DataManagementFormRes.PageDescription;
            ManagementSection.Title = DataManagementFormRes.ManagementSection_Title;
            ManagementSectionDescriptionEncodedLiteral.Text = DataManagementFormRes.ManagementSectionDescription;
            ManagementSectionDescriptionEncodedLiteral2.Text = DataManagementFormRes.ManagementSectionDescription_Line2;
            SiteInputForm.LabelText = DataManagementFormRes.SiteInputForm_Label;
            AccountInputForm.LabelText = DataManagementFormRes.AccountInputForm_InputLabel;
            UsernameLabel.Text = DataManagementFormRes.UsernameLabel;
            PasswordLabel.Text = DataManagementFormRes.PasswordLabel;
            OISettingsHyperLink.Text = SettingsMainPageRes.PageTitle;
            PageTitleLiteral.Text = DataManagementFormRes.PageTitle;
        }

        /// <summary>
        /// Fills the license link from the license utility of the configured site collection; the
        /// SPSite is disposed by the using block. Any failure hides the link, and with no
        /// configuration the link keeps its markup setting.
        /// </summary>
        private void SetLicenseLinkVisibility()
        {
            if (initialConfig != null)
            {
                try
                {
                    using (SPSite site = new SPSite(initialConfig.SiteCollectionId))
                    {
                        LicenseUtilityEx licUtility = ProjectGlobal.GetLicenseUtilityEx(site);
                        LicenseLink.Text = licUtility.LicenseManagementMessage;
                        LicenseLink.NavigateUrl = licUtility.LicensePageUrl;
                        LicenseLink.Visible = licUtility.ShowLicenseManagementMessage;
                    }
                }
                catch
                {
                    LicenseLink.Visible = false;
                }
            }
        }

        /// <summary>
        /// Shows the missing-list text only on the first GET of a redirect built with
        /// withNoListMessage true, which carries listnotfound and an empty SiteId.
        /// </summary>
        private void ShowNoListMessage()
        {
            if (!Page.IsPostBack && Request.QueryString[NoListKey] != null && Request.QueryString[SiteIdParameter] == "")
            {
                LabelErrorMessage.Text = string.Format(DataManagementFormRes.NoListNotification, ClientListConfig.ListTitle);
            }
        }

        /// <summary>
        /// Validates the form into config and returns false with message set on any problem. A
        /// blank or whitespace site id gives the site-required message, and a value the Guid
        /// constructor rejects throws and gives the site-invalid message. Username and password are
        /// checked only after the site passes, and their messages are appended, so leaving both
        /// blank joins the two texts.
        /// </summary>
        private bool CollectSettings(ref ClientStorageConfiguration config, out string message)
        {
            bool result = true;
            message = string.Empty;

            if (config == null)
            {
                config = new ClientStorageConfiguration();
            }
            try
            {

                //use the custom selector for site - begin
                if (string.IsNullOrEmpty(SiteColSelector.CurrentId) || string.IsNullOrEmpty(SiteColSelector.CurrentId.Trim()))
                {
                    message = DataManagementFormRes.ErrorMessage_SiteRequire;
                    result = false;
                }
                else
                {
                    config.SiteCollectionId = new Guid(SiteColSelector.CurrentId);
                }
                //use the custom selector for site - end
            }
            catch
            {
                message = DataManagementFormRes.ErrorMessage_SiteInvalid;
                result = false;
            }
            if (result)
            {
                // Always false from this form. The account comes from the two text boxes, trimmed
                // before storing, and the Password setter encrypts the value.
                config.UseManagedAccount = false;
                if (!string.IsNullOrEmpty(UsernameTextBox.Text.Trim()))
                {
                    config.Username = UsernameTextBox.Text.Trim();
                }
                else
                {
                    message += DataManagementFormRes.ErrorMessage_UsernameRequire;
                    result = false;
                }
                if (!string.IsNullOrEmpty(PasswordTextBox.Text.Trim()))
                {
                    config.Password = PasswordTextBox.Text.Trim();
                }
                else
                {
                    message += DataManagementFormRes.ErrorMessage_PasswordRequire;
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// The parameter hides the field of the same name. OnInit passes the stored configuration
        /// for op=mc and null after clearing; null goes straight to the settings redirect without a
        /// message.
        /// </summary>
        private void RedirectToClient(ClientStorageConfiguration initialConfig)
        {
            // Elevate for administration everyday uses.
            SecurityUtility.CodeToRunElevatedWithWeb codeToRun = null;
            {
                string listUrl = string.Empty;
                if (initialConfig != null)
                {
                    try
                    {
                        Guid siteId = initialConfig.SiteCollectionId;
                        Guid webId = initialConfig.WebId;
                        if (codeToRun == null) codeToRun = new SecurityUtility.CodeToRunElevatedWithWeb(delegateWeb =>
                        {
                            SPList list = delegateWeb.Lists.GetList(initialConfig.ListId, false);
                            // Joins the web URL and the default view URL with exactly one slash;
                            // for example "sites/a/" and "/Lists/C/AllItems.aspx" give
                            // "sites/a/Lists/C/AllItems.aspx".
                            listUrl = delegateWeb.Url.TrimEnd('/') + "/" + list.DefaultView.Url.TrimStart('/');
                        });
                        SecurityUtility.RunWithElevatedPrivileges(siteId, webId, codeToRun);
                    }
                    catch (Exception)
                    {
                        // Any failure opening the site, web or list sends the user back to the
                        // settings form with the no-list message.
                        RedirectToConfiguateNewList(true);
                    }
                }
                if (!string.IsNullOrEmpty(listUrl))
                {
                    SPUtility.Redirect(listUrl, SPRedirectFlags.UseSource, HttpContext.Current);
                }
                else
                {
                    RedirectToConfiguateNewList(false);
                }
            }
        }

        /// <summary>
        /// Redirects to this page's path without its current query, adding Source for the settings
        /// main page and an empty SiteId. With withNoListMessage true, the query ends
        /// "&amp;SiteId=&amp;listnotfound=true".
        /// </summary>
        private void RedirectToConfiguateNewList(bool withNoListMessage)
        {
            string querystring = "Source=/_admin/ElriFen.OutlookIntegrationService/SettingsMainPage.aspx&" + SiteIdParameter + "=";
            if (withNoListMessage)
                querystring += "&" + NoListKey + "=true";
            SPUtility.Redirect(Request.Url.AbsolutePath, SPRedirectFlags.Default, HttpContext.Current, querystring);
        }
        #endregion
    }
}
