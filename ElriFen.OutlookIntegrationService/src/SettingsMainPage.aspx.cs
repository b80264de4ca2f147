/*
 * Builds the Central Administration settings page, which offers three links: client management,
 * data storage and license management. Its work happens in three page lifecycle steps, each
 * wrapped in TryCatch2.Run. OnInit selects the navigation node through SettingsPageUtil.
 * CreateChildControls sets the link targets. OnPreRender fills the titles and link texts from
 * SettingsMainPageRes.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using ElriFen.OutlookIntegrationService;
using Microsoft.SharePoint.WebControls;
using Microsoft.SharePoint.Utilities;
using System.Resources;
using Microsoft.SharePoint;
using System.Web.Security;
using ElriFen.SharePoint;
using Microsoft.SharePoint.Administration;
using ElriFen.Web;
using ElriFen.Common;
using ElriFen.License;

namespace ElriFen.OutlookIntegrationService
{
    /// <summary>
    /// The Settings page.
    /// </summary>
    public partial class SettingsMainPage : PageBase
    {
        public static readonly string PageName = "SettingsMainPage.aspx";

        protected string pageTitle;
        protected string pageTitleInArea;
        protected string pageDescription;

        protected Literal PageTitleLiteral;
        protected Literal SettingsLiteral;
        protected HyperLink ManageClientHyperLink;
        protected HyperLink DataStorageHyperLink;
        protected HyperLink LicenseManagementHyperLink;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            TryCatch2.Run(delegate
            {
                // Sets the current sitemap node to the application pages entry, so the top
                // navigation bar shows this page under that section.
                SettingsPageUtil.SetNavigateIndex(this.Master);
            });
        }
        
        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            TryCatch2.Run(delegate
            {
                this.SetChildControls();
            });
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            TryCatch2.Run(delegate
            {
                this.SetPageResource();
            });
        }

        #region Private methods

        private void SetChildControls()
        {
            ManageClientHyperLink.NavigateUrl = "DataManagementForm.aspx?op=mc";
            // The Source parameter carries this page's admin path, giving the data storage form
            // the address of this settings page.
            DataStorageHyperLink.NavigateUrl = "DataManagementForm.aspx?Source=/_admin/ElriFen.OutlookIntegrationService/SettingsMainPage.aspx";

            SPSite site = SPContext.Current.Site;
            // The license page URL is looked up for the current request's site collection, so it
            // can differ between site collections.
            LicenseUtilityEx licenseUtility = ProjectGlobal.GetLicenseUtility(site);
            LicenseManagementHyperLink.NavigateUrl = licenseUtility.LicensePageUrl;
            // Opens the license page in a new browser window, so the settings page stays open.
            LicenseManagementHyperLink.Target = "_blank";
        }
        
        /// <summary>
        /// Runs from OnPreRender, after CreateChildControls has set the URLs, so it only assigns
        /// display text.
        /// </summary>
        protected override void SetPageResource()
        {
            this.pageTitle = SettingsMainPageRes.PageTitle;
            this.pageTitleInArea = SettingsMainPageRes.PageTitleInArea;

            PageTitleLiteral.Text = SettingsMainPageRes.PageTitleInArea;
            SettingsLiteral.Text = SettingsMainPageRes.Literal_Settings;
            ManageClientHyperLink.Text = SettingsMainPageRes.Settings_Link1;
            DataStorageHyperLink.Text = SettingsMainPageRes.Settings_Link2;
            LicenseManagementHyperLink.Text = SettingsMainPageRes.Settings_Link3;
        }

        #endregion
    }
}
