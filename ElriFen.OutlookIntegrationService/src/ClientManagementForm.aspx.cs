/*
 * Central Administration page that lists the clients holding a license status for the current farm
 * and lets a farm administrator block, unblock, register or unregister each one. On a first
 * request, init loads the client collection and load turns it into a DataTable bound to
 * ClientRepeater. Prerender stores the collection in ViewState, so on postback OnLoad restores it
 * before the button click handlers run. Each click changes one client through the collection,
 * saves it with ProjectGlobal and rebinds, with an alert when the change is refused. Each
 * lifecycle override calls its base first and then hands its work to TryCatch2.Run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;

using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;
using Microsoft.SharePoint.Utilities;
using Microsoft.SharePoint.WebControls;

using ElriFen.License;
using ElriFen.OutlookIntegration.Common;
using ElriFen.OutlookIntegration.Common.Model;
using ElriFen.SharePoint;
using ElriFen.Web;

namespace ElriFen.OutlookIntegrationService
{
    public partial class ClientManagementForm : PageBase
    {
        private static readonly string BackgroundPanelID = "backgroundDiv";
        private static readonly string PopupPanelID = "popupDiv";
        private static readonly string PopupIframeID = "popupContentIframe";

        /// <summary>
        /// Shared across the lifecycle: set by LoadClientCollection on a first request or from
        /// ViewState on postback, changed by the click handlers and written back to ViewState in
        /// prerender. While it is null the click handlers and BindClientRepeater do nothing.
        /// </summary>
        private ClientCollection clientCollection;
        private LicenseStatus licenseStatus;
        private bool isValidLicense;

        protected string ColumnHeaderClient;
        protected string ColumnHeaderRegisterDate;
        protected string ColumnHeaderAction;
        protected string ColumnHeaderStatus;
        protected string ColumnHeaderHostName;
        protected string ColumnHeaderIP;
        /// <summary>
        /// The ColumnName values become the DataTable column names that BindClientRepeater creates
        /// and fills.
        /// </summary>
        protected string ColumnNameClient;
        protected string ColumnNameRegisterDate;
        protected string ColumnNameAction;
        protected string ColumnNameStatus;
        protected string ColumnNameHostName;
        protected string ColumnNameIP;
        protected string ColumnNameClientCode;
        protected string ColumnNameButtonText;
        protected bool Flag;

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
        /// Toggles the block state of the client named by the button's CommandArgument; toBlock is
        /// true when the button currently shows the unblock action text. Saving and rebinding
        /// happen whether or not the change succeeded, so the list shows the stored state; a false
        /// result only adds an alert with the license-limit message.
        /// </summary>
        protected void ActivateButton_Click(object sender, EventArgs e)
        {
            Button button = sender as Button;
            string identification = button.CommandArgument;
            bool toBlock = button.Text == ClientManagementFormRes.RegisterAction_Unblock;

            if (clientCollection != null)
            {
                string farmID = ProjectGlobal.GetFarmID(SPContext.Current.Site);
                int licenseAmount = ProjectGlobal.GetLicenseAmount();

                bool result = clientCollection.ChangeClientStatus(identification, toBlock, farmID, licenseAmount);

                SaveClientCollection();
                BindClientRepeater();

                if (!result)
                {
                    // Both handlers register under the same type and key, and ASP.NET emits only
                    // one script block per type and key in a request.
                    Page.ClientScript.RegisterClientScriptBlock(this.GetType(),
                        "TestKey",
                        "<script language=JavaScript>alert('" + OIServiceRes.LicenseExceedMaxiumUserAmountErrMessage + "')</script>");
                }

            }
        }

        /// <summary>
        /// Toggles registration for the client named by CommandArgument; toRegister is true when
        /// the button text equals the register text. Like ActivateButton_Click, it saves and
        /// rebinds before reporting a false result.
        /// </summary>
        protected void RemoveButton_Click(object sender, EventArgs e)
        {
            Button button = sender as Button;
            string identification = button.CommandArgument;

            if (clientCollection != null)
            {
                string farmID = ProjectGlobal.GetFarmID(SPContext.Current.Site);
                bool toRegister = button.Text == ClientManagementFormRes.RegisterStatus_Register;
                int licenseAmount = ProjectGlobal.GetLicenseAmount();
                bool result = clientCollection.ChangeClientRegistration(identification, toRegister, farmID,licenseAmount);

                SaveClientCollection();
                BindClientRepeater();

                if (!result)
                {
                    Page.ClientScript.RegisterClientScriptBlock(this.GetType(),
                        "TestKey",
                        "<script language=JavaScript>alert('" + OIServiceRes.LicenseExceedMaxiumUserAmountErrMessage + "')</script>");
                }

            }

        }


        /// <summary>
        /// ManagePermission runs first, so a caller who is not a farm administrator on the Central
        /// Administration application is redirected before any client data is loaded. On postback
        /// the collection is not loaded here; it comes from ViewState in Internal_OnLoad.
        /// </summary>
        private void Internal_OnInit(EventArgs e)
        {
            ManagePermission();

            if (!Page.IsPostBack)
            {
                LoadClientCollection();
            }

            // The handler is attached on every request, postbacks included, because the click
            // handlers call BindClientRepeater again and the new items need their buttons set.
            ClientRepeater.ItemDataBound += new RepeaterItemEventHandler(ClientRepeater_ItemDataBound);

            // Initial control declarations
            ColumnHeaderClient = ClientManagementFormRes.ColumnHeaderClientText;
            ColumnHeaderRegisterDate = ClientManagementFormRes.ColumnHeaderRegisterDateText;
            ColumnHeaderAction = ClientManagementFormRes.ColumnHeaderActionText;
            ColumnHeaderStatus = ClientManagementFormRes.ColumnHeaderStatusText;
            ColumnHeaderHostName = ClientManagementFormRes.ColumnHeaderHostNameText;
            ColumnHeaderIP = ClientManagementFormRes.ColumnHeaderIPText;

            ColumnNameClient = ClientManagementFormRes.ColumnNameClientText;
            ColumnNameRegisterDate = ClientManagementFormRes.ColumnNameRegisterDateText;
            ColumnNameAction = ClientManagementFormRes.ColumnNameActionText;
            ColumnNameStatus = ClientManagementFormRes.ColumnNameStatusText;
            ColumnNameHostName = ClientManagementFormRes.ColumnNameHostNameText;
            ColumnNameIP = ClientManagementFormRes.ColumnNameIPText;
            ColumnNameClientCode = ClientManagementFormRes.ColumnNameClientCodeText;
            ColumnNameButtonText = ClientManagementFormRes.ColumnNameButtonText;
        }

        /// <summary>
        /// Sets the two buttons of each bound item from the row's Status text. Header and footer
        /// items have ItemIndex -1 and are skipped. Controls[1] and Controls[3] are the first and
        /// second buttons of the item template, counting the literal markup around them as
        /// controls. Invalid-license and trial rows get both buttons disabled; when the first
        /// button reads the unblock text, only the second is disabled.
        /// </summary>
        void ClientRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemIndex >= 0)
            {
                if (e.Item.DataItem != null)
                {
                    // DataItem is a DataRowView because binding a DataTable goes through its
                    // DefaultView. The column is read by the literal name Status, so
                    // ColumnNameStatus must resolve to that name.
                    string status = (e.Item.DataItem as System.Data.DataRowView).Row["Status"].ToString();

                    if (status == ClientManagementFormRes.RegisterStatus_InvalidLicense || status == ClientManagementFormRes.RegisterStatus_Trial)
                    {
                        (e.Item.Controls[1] as System.Web.UI.WebControls.Button).Enabled = false;
                        (e.Item.Controls[3] as System.Web.UI.WebControls.Button).Enabled = false;
                    }
                    else
                    {
                        if ((e.Item.Controls[1] as System.Web.UI.WebControls.Button).Text == ClientManagementFormRes.RegisterAction_Unblock)
                        {
                            (e.Item.Controls[3] as System.Web.UI.WebControls.Button).Enabled = false;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Response caching is turned off on the client and the server, so the list is built from
        /// stored data on every request. On postback the repeater keeps its items from ViewState,
        /// and clientCollection is restored here for the click handlers, which run after load.
        /// </summary>
        private void Internal_OnLoad(EventArgs e)
        {
            Page.Response.Cache.SetCacheability(HttpCacheability.NoCache);
            Page.Response.Cache.SetNoServerCaching();

            if (!Page.IsPostBack)
            {
                BindClientRepeater();
            }

            if (ViewState["ClientCollection"] != null)
            {
                clientCollection = ViewState["ClientCollection"] as ClientCollection;
            }
        }

        private void Internal_OnPreRender(EventArgs e)
        {
            // Stored after any click handler has changed the collection, so the next postback
            // restores the updated state.
            ViewState["ClientCollection"] = clientCollection;
            RegisterJavascript();
        }

        private void Internal_OnSaveStateComplete(EventArgs e)
        {
        }

        /// <summary>
        /// Both conditions are required: the user must be a farm administrator and the page must be
        /// served by the Central Administration web application. Otherwise the request goes to
        /// AccessDenied.aspx with the current URL as Source.
        /// </summary>
        private void ManagePermission()
        {
            bool isFarmAdmin = SPFarm.Local.CurrentUserIsAdministrator();
            bool isCenterAdminister = Site.WebApplication.IsAdministrationWebApplication;
            if (!isFarmAdmin || !isCenterAdminister)
            {
                SPUtility.Redirect("AccessDenied.aspx", SPRedirectFlags.UseSource | SPRedirectFlags.Trusted, System.Web.HttpContext.Current,
                    string.Format("Source={0}", SPEncode.UrlEncode(Page.Request.Url.ToString())));
            }
        }

        private void LoadClientCollection()
        {
            clientCollection = ProjectGlobal.GetClientCollection(Site);
        }

        /// <summary>
        /// Form digest checking on the web application is turned off before
        /// ProjectGlobal.SaveClientCollection and turned back on after it returns.
        /// </summary>
        private void SaveClientCollection()
        {
            Site.WebApplication.FormDigestSettings.Enabled = false;
            ProjectGlobal.SaveClientCollection(Site,clientCollection);
            Site.WebApplication.FormDigestSettings.Enabled = true;
        }

        /// <summary>
        /// Builds a seven-column string DataTable with one row per client that has a license status
        /// for this farm, then binds it to ClientRepeater sorted by host name. Clients with no
        /// status for the farm are dropped from the collection, and the collection is saved. Does
        /// nothing when clientCollection is null.
        /// </summary>
        private void BindClientRepeater()
        {
            if (clientCollection != null)
            {
                DataTable dt = new DataTable();
                string[] columnNames = new string[] { ColumnNameHostName, ColumnNameIP, ColumnNameRegisterDate,
                    ColumnNameClientCode, ColumnNameStatus, ColumnNameButtonText,"RegitserButtonText"
                };
                foreach (string columnName in columnNames) 
                {
                    DataColumn dc = new DataColumn(columnName, typeof(string));
                    dt.Columns.Add(dc);
                }

                if (clientCollection.Count > 0)
                {
                    string farmId = ProjectGlobal.GetFarmID(SPContext.Current.Site);
                    LicenseUtilityEx licenseUtility = ProjectGlobal.GetLicenseUtility(SPContext.Current.Site);
                    bool isTrail = licenseUtility.TrialLicense;

                    // Codes to drop are gathered first and removed after the loop, so
                    // clientCollection.Clients is not changed while it is being enumerated.
                    ClientCollection invalidClients = new ClientCollection();
                    foreach (Client c in clientCollection.Clients)
                    {
                        LicenseStatus status = c.Licenses.GetCurrent(farmId);

                        if (status != null)
                        {
                            // If the cached information is wrong, update it
                            status.LicenseValid = licenseUtility.LicenseValid;
                            // Category becomes Trial under a trial license and otherwise keeps its
                            // current value; LicenseValid always takes the license utility's
                            // value.
                            status.Category = licenseUtility.TrialLicense ? LicenseCategory.Trial : status.Category;

                            DataRow dr = dt.NewRow();
                            dr[ColumnNameHostName] = c.HostName;
                            dr[ColumnNameIP] = c.IP;
                            dr[ColumnNameRegisterDate] = c.RegisterDate;
                            dr[ColumnNameClientCode] = c.ClientCode;
                            dr[ColumnNameStatus] = GetClientStatus(status,isTrail);
                            // An available status gets the block action text, otherwise unblock; a
                            // registered one gets unregister, otherwise register. Example: an
                            // available, unregistered client gets the block and register texts.
                            dr[ColumnNameButtonText] = (status.Available ? ClientManagementFormRes.RegisterAction_Block : ClientManagementFormRes.RegisterAction_Unblock);
                            dr["RegitserButtonText"] = (status.Registered ? ClientManagementFormRes.RegisterStatus_Unregister : ClientManagementFormRes.RegisterStatus_Register);
                            dt.Rows.Add(dr);
                        }
                        else
                        {
                            invalidClients.Add(c.ClientCode);
                        }
                    }

                    if (invalidClients.Count > 0)
                    {
                        foreach (Client c in invalidClients.Clients)
                        {
                            clientCollection.Remove(c.ClientCode);
                        }
                        SaveClientCollection();
                    }
                }
                else
                {
                    // With no clients a placeholder row shows the no-client text.
                    DataRow dr = dt.NewRow();
                    dr[ColumnNameHostName] = ClientManagementFormRes.NoClientText;
                    dr[ColumnNameIP] = string.Empty;
                    dr[ColumnNameRegisterDate] = string.Empty;
                    dr[ColumnNameClientCode] = string.Empty;
                    dr[ColumnNameStatus] = string.Empty;
                    dr[ColumnNameButtonText] = string.Empty;
                    dt.Rows.Add(dr);
                }

                // The collection is saved on every bind that has a collection, not only when
                // clients were dropped.
                SaveClientCollection();
                // The sort names a HostName column, so ColumnNameHostName must resolve to that
                // name. Binding the DataTable uses its DefaultView, so the repeater receives rows
                // in this order.
                dt.DefaultView.Sort = "HostName ASC";
                ClientRepeater.DataSource = dt;
                ClientRepeater.DataBind();
            }
        }

        /// <summary>
        /// Returns the status text for one row; checks run in order and the first match wins. An
        /// invalid license beats everything. Under a trial, a valid license shows the trial text
        /// even for a blocked client. Without a trial, an available and registered client shows
        /// Registered, and a client that is not available shows the block text whether registered
        /// or not.
        /// </summary>
        private string GetClientStatus(LicenseStatus license, bool isTrial)
        {
            string result = string.Empty;
            if (!license.LicenseValid)
            {
                result = ClientManagementFormRes.RegisterStatus_InvalidLicense;
                return result;
            }
            if (isTrial)
            {
                result = ClientManagementFormRes.RegisterStatus_Trial;
            }                        
            else if (license.Available)
            {
                if (license.Registered)
                {
                    result = ClientManagementFormRes.Registered;
                }
                else
                {
                    result = ClientManagementFormRes.Unregistered;
                }
            }
            else
            {
                if (license.Registered)
                {
                    result = ClientManagementFormRes.RegisterStatus_Block;
                }
                else
                {
                    result = ClientManagementFormRes.RegisterStatus_Block;
                }
            }
            return result;
        }

        /// <summary>
        /// Adds jQuery and then ClientManagement.js from the project's layouts folder, each URL
        /// passed through MakeSuffixedJavascriptUrl with this assembly. The two keys differ, so
        /// both includes are emitted, in registration order.
        /// </summary>
        private void RegisterJavascript()
        {
            Type type = this.GetType();
            string key = "OutlookIntegrationJavaScript";
            string resourceUrl = string.Format("/_layouts/{0}/Scripts/jquery-1.3.2.js", ProjectGlobal.ProjectName);
            string url = UrlUtility.MakeSuffixedJavascriptUrl(resourceUrl, System.Reflection.Assembly.GetExecutingAssembly());
            Page.ClientScript.RegisterClientScriptInclude(key, url);
            resourceUrl = string.Format("/_layouts/{0}/Scripts/ClientManagement.js", ProjectGlobal.ProjectName);
            url = UrlUtility.MakeSuffixedJavascriptUrl(resourceUrl, System.Reflection.Assembly.GetExecutingAssembly());
            Page.ClientScript.RegisterClientScriptInclude(key + "ClientManagement", url);
        }
    }
}
