/*
 * Code-behind for a popup page where a site collection administrator sets, for one list, whether
 * permission management is enabled and which role definitions apply to To and CC recipients. Site,
 * web and list ids come from the query string. Settings are loaded on the first request, carried
 * across postbacks in view state, and saved through ProjectGlobal when OK is clicked. Each
 * lifecycle override calls the base method first and then runs its Internal_ counterpart through
 * TryCatch2.Run. Saving or cancelling writes a script that asks the parent window to hide the
 * popup, and an invalid license leaves the form read-only.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Reflection;

using Microsoft.SharePoint;
using Microsoft.SharePoint.Utilities;

using ElriFen.SharePoint;
using ElriFen.SharePoint.Components;
using ElriFen.SharePoint.Components.Button;
using ElriFen.SharePoint.Components.Button2010;

using ElriFen.License;
using ElriFen.Common.TryCatch;
using ElriFen.OutlookIntegration.Common.Model;
using ElriFen.Web;

namespace ElriFen.OutlookIntegrationService
{
    public partial class PermissionManagementForm : PageBase
    {
        #region Private members

        /// <summary>
        /// Element ids handed to the parent window's ElriFen_HidePopup call when the popup closes.
        /// </summary>
        static readonly string BackgroundPanelID = "backgroundDiv";
        static readonly string PopupPanelID = "popupDiv";

        /// <summary>
        /// Raw query-string values; each is null when its parameter is missing from the request.
        /// </summary>
        private string siteId;
        private string webId;
        private string listId;

        /// <summary>
        /// Opened in Internal_OnInit from siteId and disposed in OnUnload. It stays null when
        /// siteId is missing or is not a Guid.
        /// </summary>
        private SPSite site;

        /// <summary>
        /// Scratch field reused for each recipient entry built in OKButton_Click.
        /// </summary>
        private RecipientPermission recipientPermission;
        /// <summary>
        /// The current list's setting. It is taken from the loaded collection on the first request
        /// and restored from view state on postbacks.
        /// </summary>
        private PermissionSetting setting;
        private PermissionSettingCollection settingCollection;

        LicenseStatus licenseStatus;
        /// <summary>
        /// Defaults to false, so a failed license lookup leaves the form read-only.
        /// </summary>
        bool isValidLicense;

        #endregion

        #region Page lifecycle methods

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            TryCatch2.Run(delegate
            {
                Internal_OnInit(e);
            });
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            TryCatch2.Run(delegate
            {
                Internal_OnLoad(e);
            });
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            TryCatch2.Run(delegate
            {
                Internal_OnPreRender(e);
            });
        }

        protected override void OnSaveStateComplete(EventArgs e)
        {
            base.OnSaveStateComplete(e);
            TryCatch2.Run(delegate
            {
                Internal_OnSaveStateComplete(e);
            });
        }

        /// <summary>
        /// The site opened in Internal_OnInit is released when the request ends.
        /// </summary>
        protected override void OnUnload(EventArgs e)
        {
            if (site != null)
            {
                // site is null when SiteID could not be parsed, hence the check before disposing.
                site.Dispose();
            }
            base.OnUnload(e);
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Rebuilds the current list's setting from the form and saves the whole collection. Both
        /// objects are created when absent, for example for a list with no saved setting yet.
        /// Choosing Disabled only turns Enabled off and keeps the stored recipient roles; choosing
        /// Enabled replaces them with the roles checked now.
        /// </summary>
        protected void OKButton_Click(object sender, System.EventArgs e)
        {
            if (settingCollection == null)
            {
                settingCollection = new PermissionSettingCollection();
            }

            if (setting == null) 
            {
                setting = new PermissionSetting();
            }
            setting.WebID = webId;
            setting.ListID = listId;
            // Radio value "0" means enabled and "1" means disabled, matching
            // InitializeEnabledOptionList.
            setting.Enabled = (this.EnabledOptionRadioButtonList.SelectedValue == "0") ? true : false;
            if (setting.Enabled)
            {
                //clear current permission setting
                setting.RecipientPermissions.Clear();

                if (this.RoleForToCheckBoxList != null) 
                {
                    
                    for (int i = 0, c = this.RoleForToCheckBoxList.Items.Count; i < c; i++)
                    {
                        if (this.RoleForToCheckBoxList.Items[i].Selected)
                        {
                            recipientPermission = new RecipientPermission();
                            recipientPermission.RecipientType = RecipientTypes.To;
                            // Item values are role definition ids written as text by
                            // InitializeRoleList, and Convert.ToInt32 turns them back into ids.
                            recipientPermission.RoleID = Convert.ToInt32(this.RoleForToCheckBoxList.Items[i].Value);
                            setting.RecipientPermissions.Add(recipientPermission);
                        }
                    }
                }

                if (this.RoleForCCCheckBoxList != null)
                {
                    for (int i = 0, c = this.RoleForCCCheckBoxList.Items.Count; i < c; i++)
                    {
                        if (this.RoleForCCCheckBoxList.Items[i].Selected)
                        {
                            recipientPermission = new RecipientPermission();
                            recipientPermission.RecipientType = RecipientTypes.CC;
                            recipientPermission.RoleID = Convert.ToInt32(this.RoleForCCCheckBoxList.Items[i].Value);
                            setting.RecipientPermissions.Add(recipientPermission);
                        }
                    }
                }
            }

            // The setting is put into the collection before saving, because SaveSettings stores
            // the collection as a whole rather than this one setting.
            settingCollection.AddOrUpdate(setting);

            SaveSettings();

            // The written script calls ElriFen_HidePopup on the parent window with the background
            // and popup element ids.
            Response.Write(string.Format("<script>parent.ElriFen_HidePopup('{0}', '{1}');</script>",BackgroundPanelID, PopupPanelID));
        }
        
        /// <summary>
        /// Closes the popup without saving. When changes are pending, the client-side confirm set
        /// in RegisterJavascript can stop this postback before it starts.
        /// </summary>
        protected void CancelButton_Click(object sender, System.EventArgs e)
        {

            Response.Write(string.Format("<script>parent.ElriFen_HidePopup('{0}', '{1}');</script>", BackgroundPanelID, PopupPanelID));
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Runs on every request. It reads the ids, opens the site, sends non-administrators away
        /// and reads the license state. Settings are loaded from storage only on the first request;
        /// postbacks take them from view state in Internal_OnLoad instead.
        /// </summary>
        private void Internal_OnInit(EventArgs e)
        {
            this.siteId = Request.QueryString["SiteID"];
            this.webId = Request.QueryString["WebID"];
            this.listId = Request.QueryString["ListID"];

            try
            {
                // new Guid throws on a missing or malformed SiteID. The exception is swallowed and
                // site stays null.
                this.site = new SPSite(new Guid(siteId));
            }
            catch (Exception)
            { }

            // The administrator check runs before any settings are read.
            ManagePermission();
            ManageLicense();
            if (!IsPostBack)
            {
                LoadSettings();
                // With no stored settings, setting stays null and the form shows permission
                // management as disabled.
                if (settingCollection != null && settingCollection.Count>0)
                {
                    setting = settingCollection.GetPermissionSetting(this.listId);
                }
            }
        }

        private void Internal_OnLoad(EventArgs e)
        {
            // Client and server caching are turned off so each opening of the popup reflects
            // current settings.
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            Response.Cache.SetNoServerCaching();
            if (!IsPostBack)
            {
                // The lists are filled only on the first request, and view state keeps their items
                // across postbacks. InitializeRoleList relies on setting, which Internal_OnInit
                // has already taken from the loaded collection.
                InitializeEnabledOptionList();
                InitializeRoleList();
            }
            else
            {
                // Restores what Internal_OnPreRender stored on the previous request. This runs
                // before postback click handlers, so OKButton_Click works on the same collection
                // and setting.
                if (this.ViewState["PermissionSettingCollection"] != null)
                {
                    this.settingCollection = this.ViewState["PermissionSettingCollection"] as PermissionSettingCollection;
                }

                if (this.ViewState["PermissionSetting"] != null)
                {
                    this.setting = this.ViewState["PermissionSetting"] as PermissionSetting;
                }
            }
        }

        private void Internal_OnPreRender(EventArgs e)
        {
            //display texts
            EnablePermissionManagementTitleLabel.Text = PermissionManagementFormRes.EnablePermissionManagementTitleLabelText;
            EnablePermissionManagementDescLabel.Text = PermissionManagementFormRes.EnablePermissionManagementDescLabelText;
            EnablePermissionManagementLabel.Text = PermissionManagementFormRes.EnablePermissionManagementLabelText;
            PermissionManagementTitleLabel.Text = PermissionManagementFormRes.PermissionManagementTitleLabelText;
            PermissionManagementDescLabel.Text = PermissionManagementFormRes.PermissionManagementDescLabelText;
            EmailUserToLabel.Text = PermissionManagementFormRes.EmailUserToLabelText;
            EmailUserCCLabel.Text = PermissionManagementFormRes.EmailUserCCLabelText;
            OKButton.Text = PermissionManagementFormRes.OKButtonText;
            CancelButton.Text = PermissionManagementFormRes.CancelButtonText;

            // Stored after any click handler has run, so view state carries the updated collection
            // and setting to the next postback. Objects kept in view state must be serializable.
            this.ViewState["PermissionSettingCollection"] = this.settingCollection;
            this.ViewState["PermissionSetting"] = this.setting;

            RegisterJavascript();
        }

        /// <summary>
        /// Runs after view state has been saved. The selection and enabled states set here are
        /// rendered but not saved, so they are reapplied on every request from setting and
        /// isValidLicense.
        /// </summary>
        private void Internal_OnSaveStateComplete(EventArgs e)
        {
            if (this.setting != null)
            {
                // "0" selects Enabled and "1" selects Disabled. The role lists can be edited only
                // while the setting is enabled.
                this.EnabledOptionRadioButtonList.SelectedValue = (this.setting.Enabled) ? "0" : "1";

                this.RoleForToCheckBoxList.Enabled = this.RoleForCCCheckBoxList.Enabled = this.setting.Enabled;
            }
            else 
            {
                this.EnabledOptionRadioButtonList.SelectedValue = "1";
                this.RoleForToCheckBoxList.Enabled = this.RoleForCCCheckBoxList.Enabled = false;
            }

            // An invalid or unreadable license overrides the states set above and makes the whole
            // form read-only, including OK.
            if (!isValidLicense)
            {
                this.EnabledOptionRadioButtonList.Enabled = false;
                this.RoleForToCheckBoxList.Enabled = false;
                this.RoleForCCCheckBoxList.Enabled = false;
                this.OKButton.Enabled = false;
            }

        }

        private void ManagePermission()
        {
            // Non-administrators are redirected to AccessDenied.aspx under the layouts path, with
            // the encoded current url passed as Source.
            if (!this.Web.CurrentUser.IsSiteAdmin)
            {
                SPUtility.Redirect(
                    "AccessDenied.aspx",
                    SPRedirectFlags.CheckUrl | SPRedirectFlags.RelativeToLayoutsPage,
                    HttpContext.Current,
                    string.Format("Source={0}", SPEncode.UrlEncode(Page.Request.Url.ToString())));
            }
        }

        private void ManageLicense()
        {
            try
            {
                // Any failure here, including a null site, is swallowed and leaves isValidLicense
                // false.
                LicenseUtilityEx licenseUtility = ProjectGlobal.GetLicenseUtility(this.site);
                isValidLicense = licenseUtility.LicenseValid;
            }
            catch
            {}
        }

        private void LoadSettings()
        {
            // Reads the stored collection for the site opened in Internal_OnInit; the current
            // list's entry is picked out afterwards.
            settingCollection = ProjectGlobal.GetPermissionSettingCollection(this.site);
        }

        private void SaveSettings()
        {
            // Writes the whole collection back for the same site, so every list's setting in it is
            // saved together.
            ProjectGlobal.SavePermissionSettingCollection(this.site, settingCollection);
        }

        private void InitializeEnabledOptionList()
        {
            // Existing items are cleared first so repeated calls do not duplicate the two options.
            // Each option's onclick calls the client function
            // ElriFen_EnabledOptionListOnSelectChanged.
            if (this.EnabledOptionRadioButtonList != null)
            {
                if (this.EnabledOptionRadioButtonList.Items.Count > 0)
                {
                    this.EnabledOptionRadioButtonList.Items.Clear();
                }

                ListItem listItem = new ListItem();
                listItem.Text = "Enabled";
                listItem.Value = "0";
                listItem.Attributes.Add("onclick", "javascript:ElriFen_EnabledOptionListOnSelectChanged(this);");
                EnabledOptionRadioButtonList.Items.Add(listItem);

                listItem = new ListItem();
                listItem.Text = "Disabled";
                listItem.Value = "1";
                listItem.Attributes.Add("onclick", "javascript:ElriFen_EnabledOptionListOnSelectChanged(this);");
                EnabledOptionRadioButtonList.Items.Add(listItem);
            }
        }

        /// <summary>
        /// Fills both lists with the same role definitions of the target web, skipping Guest. Each
        /// item shows "Name - Description" and carries the role id as its value. A box is
        /// pre-checked when the current setting holds that role for To or CC.
        /// </summary>
        private void InitializeRoleList()
        {
            if (this.RoleForToCheckBoxList != null && this.RoleForCCCheckBoxList != null)
            {
                if (this.RoleForToCheckBoxList.Items.Count > 0)
                {
                    this.RoleForToCheckBoxList.Items.Clear();
                }

                if (this.RoleForCCCheckBoxList.Items.Count > 0)
                {
                    this.RoleForCCCheckBoxList.Items.Clear();
                }

                try
                {
                    // A null site, a missing or malformed WebID, or an unknown web throws here.
                    // The empty catch then leaves both lists empty.
                    using (SPWeb web = site.OpenWeb(new Guid(this.webId)))
                    {
                        SPRoleDefinitionCollection roleDefinitionCollection = web.RoleDefinitions;
                        if (roleDefinitionCollection != null && roleDefinitionCollection.Count > 0)
                        {
                            foreach (SPRoleDefinition roleDefinition in roleDefinitionCollection)
                            {
                                if (roleDefinition.Type!=SPRoleType.Guest)
                                {
                                    ListItem toListItem = new ListItem();

                                    toListItem.Value = roleDefinition.Id.ToString();
                                    toListItem.Text = string.Format("{0} - {1}", roleDefinition.Name, roleDefinition.Description);
                                    toListItem.Attributes.Add("onclick", "javascript:ElriFen_RoleOnSelectChanged(this);");


                                    ListItem ccListItem = new ListItem();

                                    ccListItem.Value = roleDefinition.Id.ToString();
                                    ccListItem.Text = string.Format("{0} - {1}", roleDefinition.Name, roleDefinition.Description);
                                    ccListItem.Attributes.Add("onclick", "javascript:ElriFen_RoleOnSelectChanged(this);");

                                    if (this.setting != null)
                                    {
                                        toListItem.Selected = this.setting.Contains(RecipientTypes.To, roleDefinition.Id);
                                        ccListItem.Selected = this.setting.Contains(RecipientTypes.CC, roleDefinition.Id);
                                    }
                                    
                                    RoleForToCheckBoxList.Items.Add(toListItem);
                                    RoleForCCCheckBoxList.Items.Add(ccListItem);
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Registers jQuery and PermissionManagement.js from the project's layouts folder, a
        /// page-level permissionSettingChanged flag set to false, and onclick handlers for both
        /// buttons.
        /// </summary>
        private void RegisterJavascript()
        {
            Type myType = GetType();

            string scriptKey = "OutlookIntegrationJavaScript";
            string suffixedScriptUrl = string.Format("/_layouts/{0}/Scripts/jquery-1.3.2.js", ProjectGlobal.ProjectName);
            suffixedScriptUrl = UrlUtility.MakeSuffixedJavascriptUrl(suffixedScriptUrl, Assembly.GetExecutingAssembly());
            // Each include has its own key, because ClientScript registers a repeated key only
            // once.
            Page.ClientScript.RegisterClientScriptInclude(scriptKey, suffixedScriptUrl);

            suffixedScriptUrl = string.Format("/_layouts/{0}/Scripts/PermissionManagement.js", ProjectGlobal.ProjectName);
            suffixedScriptUrl = UrlUtility.MakeSuffixedJavascriptUrl(suffixedScriptUrl, Assembly.GetExecutingAssembly());
            Page.ClientScript.RegisterClientScriptInclude(scriptKey + "PermissionManagement", suffixedScriptUrl);

            string scriptBlock = string.Format("var permissionSettingChanged = false;");

            Page.ClientScript.RegisterClientScriptBlock(myType, scriptKey + "Constant", scriptBlock, true);

            // OK returns the result of ElriFen_ValidatePermissionChecked. A false result cancels
            // the postback, so nothing is saved.
            this.OKButton.Attributes["onclick"] = string.Format("javascript:return ElriFen_ValidatePermissionChecked(this,'{0}');", PermissionManagementFormRes.RoleSelectionWarningMessageText);
            // Cancel asks for confirmation only when permissionSettingChanged is true. Declining
            // returns false and skips the postback, keeping the popup open.
            this.CancelButton.Attributes["onclick"] = string.Format("if(permissionSettingChanged && !confirm('{0}')) return false;", PermissionManagementFormRes.PopupClosingWarningMessageText);
        }
        #endregion


    }
}
