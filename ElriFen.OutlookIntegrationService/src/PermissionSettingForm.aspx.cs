/*
 * Renders a settings page where a site administrator picks which lists in each web of a site
 * collection can receive email items, and saves the picks in the root web's property bag. Each
 * request checks that the user is a site admin and reads the license state. The first request also
 * decrypts the stored settings into a tree of DestinationWeb entries. Later requests restore that
 * tree and the selected web from ViewState instead. The page builds a table of eligible lists with
 * a checkbox per list. When the web selection changes or OK is clicked, CollectSettings merges the
 * checkbox states into the tree. On OK, SaveSettings serializes, encrypts and stores the whole
 * tree before redirecting to site settings.
 */
using System;
using System.Collections.Generic;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Utilities;
using Microsoft.SharePoint.WebControls;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using System.Security.Permissions;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.SharePoint.WebPartPages;
using SpUtility = Microsoft.SharePoint.Utilities.SPUtility;
using ElriFen.SharePoint;
using ElriFen.SharePoint.WebControls;
using ElriFen.OutlookIntegration.Common.Model;
using ElriFen.Common.TryCatch;
using ElriFen.Web;
using System.Reflection;
using ElriFen.Common.Xml;
using ElriFen.Common.Encrypt;
using ElriFen.License;

namespace ElriFen.OutlookIntegrationService
{
    /// <summary>
    /// Code-behind for the permission settings page. Its state lives in the destinationWebs tree
    /// and the checkboxes list, which are rebuilt or restored on every request in the order OnInit,
    /// OnLoad, the event handlers, then OnPreRender.
    /// </summary>
    public class PermissionSettingForm : PageBase
    {
        #region Private Constants

        /// <summary>
        /// The element IDs and popup size below are passed unchanged as arguments to the client
        /// function ElriFen_ShowPermissionManagement, so they must match what PermissionSettings.js
        /// and the page markup expect.
        /// </summary>
        private static readonly string BackgroundPanelID = "backgroundDiv";
        private static readonly string PopupPanelID = "popupDiv";
        private static readonly string PopupIframeID = "popupContentIframe";
        /// <summary>
        /// Filled in order with the site collection ID, the web ID and the list ID, so the popup
        /// page opens for exactly one list.
        /// </summary>
        private static readonly string PopupIframeUrlFormat = "/_layouts/ElriFen.OutlookIntegrationService/PermissionManagementForm.aspx?SiteID={0}&WebID={1}&ListID={2}";
        /// <summary>
        /// Written into the onclick script without quotes, so these values reach the client
        /// function as numbers.
        /// </summary>
        private static readonly Int32 PopupWidth = 760;
        private static readonly Int32 PopupHeight = 560;
        /// <summary>
        /// {0} is replaced with ProjectGlobal.ProjectName. The checked and unchecked image URLs are
        /// also handed to the client scripts so they can swap the picture.
        /// </summary>
        private static readonly string CheckAllImageSrcFormat = "/_layouts/{0}/Images/checkall.gif";
        private static readonly string UncheckAllImageSrcFormat = "/_layouts/{0}/Images/uncheckall.gif";

        #endregion

        #region Private Variables

        /// <summary>
        /// The saved entry for the web whose lists are shown. GetCurrentListCollection points this
        /// at the matching node inside destinationWebs, so CollectSettings edits that node
        /// directly.
        /// </summary>
        DestinationWeb destinationWeb = new DestinationWeb();
        /// <summary>
        /// Tree of webs with saved destination lists. Each top-level entry may hold nested SubWebs.
        /// It is loaded from the property bag on the first request and carried in ViewState
        /// afterwards.
        /// </summary>
        List<DestinationWeb> destinationWebs = new List<DestinationWeb>();

        #endregion

        #region Protected Variables

        /// <summary>
        /// One checkbox per eligible list in the table currently built. Each checkbox ID is the
        /// list GUID, and CollectSettings relies on that.
        /// </summary>
        protected List<CheckBox> checkboxes = new List<CheckBox>();
        /// <summary>
        /// These three are assigned in ApplyResources during PreRender and are not otherwise used
        /// in this class.
        /// </summary>
        protected string pageTitle;
        protected string pageTitleInArea;
        protected string pageDescription;

        #endregion

        protected Microsoft.SharePoint.SPFeature feature;
        
        #region Protected Controls

        protected SiteNavigatorControl NavigatorControl;
        protected Button OKButtonTop;
        protected Button OKButtonBottom;
        protected Button CancelButtonTop;
        protected Button CancelButtonBottom;
        protected DropDownList SiteDropDownList;
        protected Table ListTable;

        protected CheckBoxList RoleForToCheckBoxList;
        protected CheckBoxList RoleForCCCheckBoxList;

        protected Button PopupOKButton;
        protected Button PopupCancelButton;

        protected HyperLink LicenseLink;
        protected Label LicenseMangementSectionLabel;
        protected Label LicenseManagementSectionDescriptionLabel;

        protected Label EmailDestinationSettingsDescriptionLabel;

        #endregion

        /// <summary>
        /// GUID string of the web whose lists the checkboxes belong to. It is set in OnLoad from
        /// the dropdown on the first request, or from ViewState on a postback.
        /// </summary>
        private string currentWebID;
        private LicenseStatus licenseStatus;
        /// <summary>
        /// Starts false and becomes true only when ManageLicense reads a valid license. Any
        /// exception there leaves the page disabled in OnPreRender.
        /// </summary>
        private bool isValidLicense;

        #region Events

        #region Page Events
        /// <summary>
        /// The base handler runs first, then the page's own init work runs through TryCatch2.Run.
        /// The Load and PreRender overrides below follow the same pattern.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            TryCatch2.Run(delegate { Internal_OnInit(e); });
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            TryCatch2.Run(delegate { Internal_OnLoad(e); });
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            TryCatch2.Run(delegate { Internal_OnPreRender(e); });
        }
        #endregion

        #region Buttons Events

        /// <summary>
        /// CollectSettings must run before SaveSettings so the checkbox states of the web shown
        /// last are merged into destinationWebs before that tree is serialized.
        /// </summary>
        protected void OKButton_Click(object sender, EventArgs e)
        {
            CollectSettings();

            SaveSettings();

            // Every '~' in the resource URL is replaced with the current web's URL, which makes
            // the target absolute for the redirect.
            Response.Redirect(PermissionSettingFormRes.SiteSettingsUrlText.Replace("~", SPContext.Current.Web.Url));
        }

        /// <summary>
        /// Nothing is collected or saved here. The client-side confirm that RegisterJavascript
        /// attaches can stop the postback before this handler runs.
        /// </summary>
        protected void CancelButton_Click(object sender, EventArgs e)
        {
            Response.Redirect(PermissionSettingFormRes.SiteSettingsUrlText.Replace("~", SPContext.Current.Web.Url));
        }

        #endregion

        #region Controls Events

        /// <summary>
        /// The checkboxes still belong to the previously shown web, because currentWebID came from
        /// ViewState. They are merged into the tree first, and only then is the table rebuilt for
        /// the newly selected web.
        /// </summary>
        protected void SiteDropDownList_SelectedIndexChanged(object sender, EventArgs e)
        {
            CollectSettings();

            BindListTable((sender as DropDownList).SelectedValue);
        }

        #endregion

        #endregion

        #region Private Methods

        #region Initialization

        /// <summary>
        /// The admin check runs before anything else. Settings are read from the property bag only
        /// on the first request, because later requests take the tree from ViewState in
        /// Internal_OnLoad.
        /// </summary>
        private void Internal_OnInit(EventArgs e)
        {
            ManagePermission();

            ManageLicense();

            if (!IsPostBack)
            {
                LoadSettings();
            }

            // The dropdown items are not carried in ViewState; they are rebuilt on every request.
            // Doing it during Init means the items exist before the posted selection is applied to
            // the list.
            BuildSiteList();
        }

        private void Internal_OnLoad(EventArgs e)
        {
            if (!IsPostBack)
            {
                // On a first request nothing is selected yet, so this returns the first item,
                // which BuildSiteList makes the starting web.
                currentWebID = SiteDropDownList.SelectedValue;

                // Points destinationWeb at the saved node for this web, so BindListTable can mark
                // its lists as checked.
                GetCurrentListCollection(currentWebID, destinationWebs);

                InitializeListTable();

                // BindListTable clears the rows InitializeListTable just built and rebuilds them
                // with saved check states, hidden popup links and the check-all image state.
                BindListTable(currentWebID);
            }
            else
            {
                // WebID holds the dropdown value saved at the last render, which is the web whose
                // checkboxes were posted back.
                if (this.ViewState["WebID"] != null)
                {
                    currentWebID = this.ViewState["WebID"].ToString();

                    // Recreates the checkboxes with the same IDs and no checked state set, so the
                    // posted check states can be applied to them before the click and selection
                    // handlers read them.
                    InitializeListTable();
                }
                if (this.ViewState["EmailDestinationSettings"] != null)
                {
                    // ViewState must be able to serialize the DestinationWeb tree for this round
                    // trip to work. After the assignment, destinationWeb is re-pointed into the
                    // restored tree.
                    destinationWebs = this.ViewState["EmailDestinationSettings"] as List<DestinationWeb>;

                    GetCurrentListCollection(currentWebID, destinationWebs);
                }
            }
        }

        private void Internal_OnPreRender(EventArgs e)
        {
            RegisterJavascript();

            BuildPageNavigator();
            
            ApplyResources();
            
            // Stored after any SelectedIndexChanged has rebuilt the table, so the next postback's
            // CollectSettings targets the web whose checkboxes are rendered now.
            this.ViewState["WebID"] = SiteDropDownList.SelectedValue;

            // The whole tree, including unsaved edits, is sent to the client in ViewState so that
            // work on several webs accumulates until OK is pressed.
            this.ViewState["EmailDestinationSettings"] = destinationWebs;

            // Without a valid license the selector, the table and both OK buttons are disabled, so
            // the page can only be cancelled.
            if (!isValidLicense)
            {
                SiteDropDownList.Enabled = false;

                ListTable.Enabled = false;

                OKButtonTop.Enabled = false;

                OKButtonBottom.Enabled = false;
            }
        }

        #endregion
        
        #region UI Settings

        /// <summary>
        /// Runs during PreRender, so the resource texts overwrite any values set earlier in the
        /// request.
        /// </summary>
        private void ApplyResources()
        {
            EmailDestinationSettingsDescriptionLabel.Text = PermissionSettingFormRes.EmailDestinationSettingsDescriptionText;

            pageTitle = PermissionSettingFormRes.PageTitleText;

            pageTitleInArea = PermissionSettingFormRes.PageTitleInAreaText;

            pageDescription = PermissionSettingFormRes.PageDescriptionText;

            OKButtonTop.Text = OKButtonBottom.Text = PermissionSettingFormRes.OKButtonText;

            CancelButtonTop.Text = CancelButtonBottom.Text = PermissionSettingFormRes.CancelButtonText;
        }

        /// <summary>
        /// Adds the breadcrumb trail in order: current web, site settings, then this page, which
        /// has no link.
        /// </summary>
        private void BuildPageNavigator()
        {
            NavigatorControl.AppendWebNavigatorItem(SPContext.Current.Web);
            NavigatorControl.AppendNavigatorItem(PermissionSettingFormRes.SiteSettingsNameText, PermissionSettingFormRes.SiteSettingsUrlText);
            NavigatorControl.AppendNavigatorItem(PermissionSettingFormRes.PageTitleText, string.Empty);
        }

        private void BuildSiteList()
        {
            // The dropdown starts empty before the items are added, so repeated calls during one
            // request cannot duplicate entries.
            if (SiteDropDownList != null)
            {
                if (SiteDropDownList.Items.Count > 0)
                {
                    SiteDropDownList.Items.Clear();
                }

                List<ListItem> items = new List<ListItem>();

                // The recursion starts at the page's Web, which therefore becomes the first item
                // and the default selection.
                BuildWebItem(Web, string.Empty, false, ref items);

                SiteDropDownList.Items.AddRange(items.ToArray());
            }
        }

        private void BuildWebItem(SPWeb web, string prefix, bool isLast, ref List<ListItem> items)
        {
            string itemText = isLast ? prefix + "　└" : prefix + "　├";
            
            // The starting web gets a plain dash, and its prefix is not extended, so its direct
            // children are indented only by their own branch glyph.
            if (web.ID == Web.ID)
            {
                itemText = "-";
            }
            else
            {
                // A last child leaves blank space below it, while any other child carries a
                // vertical bar down to its later siblings.
                prefix += isLast ? "　　　" : "　│　";
            }

            items.Add(new ListItem(itemText + web.Title, web.ID.ToString()));

            // Only the subwebs visible to the current user are listed.
            SPWebCollection subWebs = web.GetSubwebsForCurrentUser();

            List<SPWeb> subWebList = new List<SPWeb>();

            foreach (SPWeb subWeb in subWebs)
            {
                subWebList.Add(subWeb);
            }

            // The subwebs are copied into a List<SPWeb> because sorting needs a list, and
            // SPWebCollection is only enumerated here.
            subWebList.Sort(CompareWebsite);

            // itemCount equals subWebList.Count because every subweb was copied, so i == itemCount
            // is true only for the last sorted subweb.
            int itemCount = subWebs.Count;
            int i = 0;

            foreach (SPWeb subWeb in subWebList)
            {
                ++i;

                BuildWebItem(subWeb, prefix, i == itemCount, ref items);
                // Each subweb is disposed only after its own subtree has been built from it.
                subWeb.Dispose();
            }
        }

        /// <summary>
        /// Orders webs by title with the culture-sensitive default of string.Compare.
        /// </summary>
        private int CompareWebsite(SPWeb x, SPWeb y)
        {
            return string.Compare(x.Title, y.Title);
        }

        #endregion

        #region List Permission Manipulation

        /// <summary>
        /// Builds the list table for currentWebID from scratch. It has one header row, then three
        /// groups (document libraries, picture libraries, other lists), each opened by a heading
        /// row. Checkboxes are left unchecked so posted values decide their state. The checkboxes
        /// are also collected into the checkboxes field for CollectSettings.
        /// </summary>
        private void InitializeListTable()
        {
            checkboxes.Clear();

            ListTable.Rows.Clear();

            ListTable.Attributes["width"] = "100%";

            ListTable.Attributes["style"] = "border-collapse: collapse;";

            ListTable.BorderWidth = 0;

            ListTable.CellPadding = 0;

            // Each group list starts with its heading row, so a Count of 1 later means that no
            // list fell into that group.
            List<TableRow> rows4DocumentlList = new List<TableRow>();

            List<TableRow> rows4PictureList = new List<TableRow>();

            List<TableRow> rows4CustomList = new List<TableRow>();

            TableRow tr;
            TableCell tc;

            #region Document Library Catagory

            tr = new TableRow();

            tc = new TableCell();

            tc.CssClass = "ms-gb";

            tc.Attributes["colspan"] = "5";

            tc.Text = string.Format("<h3 class=\"ms-standardheader\">{0}</h3>", PermissionSettingFormRes.DocumentLibraryHeaderText);

            tr.Cells.Add(tc);

            rows4DocumentlList.Add(tr);

            #endregion

            #region Picture Library Catagory

            tr = new TableRow();

            tc = new TableCell();

            tc.CssClass = "ms-gb";

            tc.Attributes["colspan"] = "5";

            tc.Text = string.Format("<h3 class=\"ms-standardheader\">{0}</h3>", PermissionSettingFormRes.PictureLibraryHeaderText);

            tr.Cells.Add(tc);

            rows4PictureList.Add(tr);

            #endregion

            #region Custom List Catagory

            tr = new TableRow();

            tc = new TableCell();

            tc.CssClass = "ms-gb";

            tc.Attributes["colspan"] = "5";

            tc.Text = string.Format("<h3 class=\"ms-standardheader\">{0}</h3>", PermissionSettingFormRes.ListsHeaderText);

            tr.Cells.Add(tc);

            rows4CustomList.Add(tr);

            #endregion

            // Any exception, such as a non-GUID currentWebID or a web that cannot be opened, is
            // swallowed. The table then shows only headings and the "none found" rows.
            try
            {
                using (SPWeb web = Site.AllWebs[new Guid(currentWebID)])
                {
                    SPListCollection listCollection = web.Lists;

                    if (listCollection.Count > 0)
                    {
                        // The same CSS class is applied to every data row.
                        string className = "ms-alternating";

                        foreach (SPList list in listCollection)
                        {
                            // Lists whose template is not one of the accepted destination types
                            // get no row.
                            if (IsValidDestinationList(list))
                            {
                                string viewUrl;

                                #region View URL

                                // DefaultViewUrl can throw for some lists, and the fallback points
                                // to the list's edit page. For example, a list GUID becomes
                                // "ListEdit.aspx?List={...}" in upper-case braced form.
                                try { viewUrl = list.DefaultViewUrl; }
                                catch { viewUrl = string.Empty; }

                                if (viewUrl == string.Empty)
                                {
                                    viewUrl = "ListEdit.aspx?List=" + list.ID.ToString("B").ToUpper();
                                }

                                #endregion

                                tr = new TableRow();

                                tr.CssClass = className;

                                #region Image

                                tc = new TableCell();

                                tc.CssClass = "ms-vb-icon";

                                // The view URL and the image URL are path-encoded and the title is
                                // HTML-encoded before they are placed into raw HTML.
                                tc.Text = string.Format("<a href=\"{0}\" title=\"{1}\"><img border=\"0\" width=\"16\" height=\"16\" src=\"{2}\" /></a>",
                                    SPHttpUtility.UrlPathEncode(viewUrl, true),
                                    SPHttpUtility.HtmlEncode(list.Title),
                                    SPHttpUtility.UrlPathEncode(list.ImageUrl, true));

                                tr.Cells.Add(tc);

                                #endregion

                                #region Title

                                tc = new TableCell();

                                tc.CssClass = "ms-vb2";

                                tc.Text = string.Format("<a href=\"{0}\">{1}</a>",
                                    SPHttpUtility.UrlPathEncode(viewUrl, true),
                                    SPHttpUtility.HtmlEncodeAllowSimpleTextFormatting(list.Title));

                                tr.Cells.Add(tc);

                                #endregion

                                #region Description

                                tc = new TableCell();

                                tc.CssClass = "ms-vb2";

                                tc.Text = SPHttpUtility.HtmlEncodeAllowSimpleTextFormatting(list.Description);

                                tr.Cells.Add(tc);

                                #endregion

                                #region Enabled CheckBox

                                TableCell enableTC = new TableCell();

                                enableTC.CssClass = "ms-vb2";

                                CheckBox box = new CheckBox();
                                // The list GUID becomes the checkbox ID. CollectSettings reads it
                                // back as the list key, and postback state matching depends on the
                                // ID staying the same across requests.
                                box.ID = list.ID.ToString();
                                box.ToolTip = list.Title;
                                box.Attributes["value"] = list.ID.ToString();
                                // Passes the list ID and both check-all image URLs to a client
                                // function in the registered PermissionSettings.js.
                                box.Attributes["onclick"] = string.Format(
                                    "javascript:ElriFen_CheckBoxOnCheckChanged(this, '{0}', '{1}', '{2}');",
                                    list.ID.ToString(),
                                    string.Format(CheckAllImageSrcFormat, ProjectGlobal.ProjectName),
                                    string.Format(UncheckAllImageSrcFormat, ProjectGlobal.ProjectName));

                                #endregion

                                #region Permission Management

                                TableCell permissionManagementTC = new TableCell();
                                permissionManagementTC.CssClass = "ms-vb2";

                                HyperLink popupLink = new HyperLink();
                                popupLink.ID = "link_" + list.ID.ToString();
                                popupLink.Text = "Manage Permission...";
                                popupLink.ToolTip = "Manage permission for current list";
                                popupLink.NavigateUrl = string.Format("javascript: void(0);");
                                popupLink.Attributes.Add("ListID", list.ID.ToString());
                                // The popup arguments are placed inside single-quoted JavaScript
                                // literals in the order the client function takes them. The iframe
                                // URL identifies the site, the current web and the list.
                                popupLink.Attributes["onclick"] = string.Format("javascript:ElriFen_ShowPermissionManagement" +
                                    "(this, '{0}', '{1}', {2}, {3}, '{4}', '{5}', '{6}', '{7}', '{8}');",
                                    BackgroundPanelID,
                                    PopupPanelID,
                                    PopupWidth, PopupHeight,
                                    PopupIframeID,
                                    string.Format(
                                        PopupIframeUrlFormat,
                                        this.Site.ID.ToString(), currentWebID, list.ID.ToString()),
                                    PermissionSettingFormRes.PopupTitleText,
                                    PermissionSettingFormRes.PopupCloseButtonText,
                                    PermissionSettingFormRes.PopupClosingWarningMessageText);

                                enableTC.Controls.Add(box);

                                // Tracked in the checkboxes field as well as added to the page, so
                                // CollectSettings can walk them without searching the control
                                // tree.
                                checkboxes.Add(box);

                                permissionManagementTC.Controls.Add(popupLink);

                                tr.Cells.Add(enableTC);

                                tr.Cells.Add(permissionManagementTC);

                                #endregion

                                // Document and picture libraries go to their own groups. Every
                                // other accepted template, such as tasks or announcements, goes
                                // under the generic lists group.
                                switch (list.BaseTemplate)
                                {
                                    case SPListTemplateType.DocumentLibrary:
                                        rows4DocumentlList.Add(tr);
                                        break;
                                    case SPListTemplateType.PictureLibrary:
                                        rows4PictureList.Add(tr);
                                        break;
                                    default:
                                        rows4CustomList.Add(tr);
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception) { }

            #region If catagories are lack of content, remedy it.

            // A group that holds only its heading gets a full-width message row so it is not shown
            // empty.
            if (rows4DocumentlList.Count == 1)
            {
                tr = new TableRow();

                tc = new TableCell();

                tc.CssClass = "ms-vb2";

                tc.Attributes["colspan"] = "5";

                tc.Text = PermissionSettingFormRes.NoDocumentLibraryWarningMessageText;

                tr.Cells.Add(tc);

                rows4DocumentlList.Add(tr);
            }

            if (rows4PictureList.Count == 1)
            {
                tr = new TableRow();

                tc = new TableCell();

                tc.CssClass = "ms-vb2";

                tc.Attributes["colspan"] = "5";

                tc.Text = PermissionSettingFormRes.NoPictureLibraryWarningMessageText;

                tr.Cells.Add(tc);

                rows4PictureList.Add(tr);
            }

            if (rows4CustomList.Count == 1)
            {
                tr = new TableRow();

                tc = new TableCell();

                tc.CssClass = "ms-vb2";

                tc.Attributes["colspan"] = "5";

                tc.Text = PermissionSettingFormRes.NoListsWarningMessageText;

                tr.Cells.Add(tc);

                rows4CustomList.Add(tr);
            }

            #endregion

            #region Add header and data

            // The header row has five cells to match the data rows and the colspan of 5 used by
            // the heading rows.
            TableRow headRow = new TableRow();

            #region Name Columns

            TableHeaderCell headCell = new TableHeaderCell();

            headCell.CssClass = "ms-vh2-nofilter";

            headCell.Text = "&nbsp;";

            headRow.Cells.Add(headCell);

            headCell = new TableHeaderCell();

            headCell.CssClass = "ms-vh2-nofilter";

            headCell.Text = PermissionSettingFormRes.ColumnHeaderNameText;

            headRow.Cells.Add(headCell);

            headCell = new TableHeaderCell();

            headCell.CssClass = "ms-vh2-nofilter";

            headCell.Text = PermissionSettingFormRes.ColumnHeaderDescriptionText;

            headRow.Cells.Add(headCell);

            #endregion

            #region Enabled Column

            headCell = new TableHeaderCell();

            headCell.CssClass = "ms-vh2-nofilter";

            headCell.ToolTip = PermissionSettingFormRes.ColumnHeaderEnabledText;

            // The check-all image always starts unchecked here, because the posted checkbox states
            // are not known yet. Its value attribute, "0" or "1", records the state for the client
            // function.
            HtmlImage checkAllImage = new HtmlImage();
            checkAllImage.Src = string.Format(UncheckAllImageSrcFormat, ProjectGlobal.ProjectName);
            checkAllImage.Attributes["value"] = "0";
            checkAllImage.Attributes["onclick"] = string.Format(
                "javascript:ElriFen_CheckAllOnCheckChanged(this, '{0}', '{1}');",
                string.Format(CheckAllImageSrcFormat, ProjectGlobal.ProjectName),
                string.Format(UncheckAllImageSrcFormat, ProjectGlobal.ProjectName));
            // The disabled attribute blocks the client toggle when the license is not valid.
            if (!isValidLicense)
            {
                checkAllImage.Attributes["disabled"] = "disabled";
            }

            headCell.Controls.Add(checkAllImage);

            headRow.Cells.Add(headCell);

            #endregion

            #region PMC Column

            headCell = new TableHeaderCell();

            headCell.CssClass = "ms-vh2-nofilter";

            headCell.Text = PermissionSettingFormRes.ColumnHeaderPermissionText;

            headRow.Cells.Add(headCell);

            #endregion

            // Order of rows: the header, then document libraries, picture libraries and other
            // lists.
            ListTable.Rows.Add(headRow);
            ListTable.Rows.AddRange(rows4DocumentlList.ToArray());
            ListTable.Rows.AddRange(rows4PictureList.ToArray());
            ListTable.Rows.AddRange(rows4CustomList.ToArray());

            #endregion
        }

        /// <summary>
        /// Builds the same table as InitializeListTable for the given web, but takes check states
        /// from the saved settings. Each listed web's saved lists come out checked. The Manage
        /// Permission link is hidden for unchecked lists. The check-all image starts checked only
        /// when every listed list is saved. The checkbox onclick handler is not set here, and the
        /// permission column header is blank.
        /// </summary>
        private void BindListTable(string webId)
        {
            checkboxes.Clear();

            ListTable.Rows.Clear();

            ListTable.Attributes["width"] = "100%";

            ListTable.Attributes["style"] = "border-collapse: collapse;";

            ListTable.BorderWidth = 0;

            ListTable.CellPadding = 0;

            List<TableRow> rows4DocumentlList = new List<TableRow>();

            List<TableRow> rows4PictureList = new List<TableRow>();

            List<TableRow> rows4CustomList = new List<TableRow>();

            TableRow tr;

            TableCell tc;

            #region Document Library Catagory

            tr = new TableRow();

            tc = new TableCell();

            tc.CssClass = "ms-gb";

            tc.Attributes["colspan"] = "5";

            tc.Text = string.Format("<h3 class=\"ms-standardheader\">{0}</h3>", PermissionSettingFormRes.DocumentLibraryHeaderText);

            tr.Cells.Add(tc);

            rows4DocumentlList.Add(tr);

            #endregion

            #region Picture Library Catagory

            tr = new TableRow();

            tc = new TableCell();

            tc.CssClass = "ms-gb";

            tc.Attributes["colspan"] = "5";

            tc.Text = string.Format("<h3 class=\"ms-standardheader\">{0}</h3>", PermissionSettingFormRes.PictureLibraryHeaderText);

            tr.Cells.Add(tc);

            rows4PictureList.Add(tr);

            #endregion

            #region Custom List Catagory

            tr = new TableRow();

            tc = new TableCell();

            tc.CssClass = "ms-gb";

            tc.Attributes["colspan"] = "5";

            tc.Text = string.Format("<h3 class=\"ms-standardheader\">{0}</h3>", PermissionSettingFormRes.ListsHeaderText);

            tr.Cells.Add(tc);

            rows4CustomList.Add(tr);

            #endregion

            // options counts rows built, and checkedOptions counts the ones already saved. The two
            // together decide the check-all image state.
            int options = 0;

            int checkedOptions = 0;

            try
            {
                // A failure here is swallowed just as in InitializeListTable, leaving only
                // headings and "none found" rows with counts of zero.
                using (SPWeb web = Site.AllWebs[new Guid(webId)])
                {
                    SPListCollection listCollection = web.Lists;

                    if (listCollection.Count > 0)
                    {
                        string className = "ms-alternating";

                        foreach (SPList list in listCollection)
                        {
                            if (IsValidDestinationList(list))
                            {
                                string viewUrl;

                                #region View URL

                                try { viewUrl = list.DefaultViewUrl; }
                                catch { viewUrl = string.Empty; }

                                if (viewUrl == string.Empty)
                                {
                                    viewUrl = "ListEdit.aspx?List=" + list.ID.ToString("B").ToUpper();
                                }

                                #endregion

                                tr = new TableRow();

                                tr.CssClass = className;

                                #region Image
                                tc = new TableCell();

                                tc.CssClass = "ms-vb-icon";

                                tc.Text = string.Format("<a href=\"{0}\" title=\"{1}\"><img border=\"0\" width=\"16\" height=\"16\" src=\"{2}\" /></a>",
                                    SPHttpUtility.UrlPathEncode(viewUrl, true),
                                    SPHttpUtility.HtmlEncode(list.Title),
                                    SPHttpUtility.UrlPathEncode(list.ImageUrl, true));

                                tr.Cells.Add(tc);

                                #endregion

                                #region Title

                                tc = new TableCell();

                                tc.CssClass = "ms-vb2";

                                tc.Text = string.Format("<a href=\"{0}\">{1}</a>",
                                    SPHttpUtility.UrlPathEncode(viewUrl, true),
                                    SPHttpUtility.HtmlEncodeAllowSimpleTextFormatting(list.Title));

                                tr.Cells.Add(tc);

                                #endregion

                                #region Description

                                tc = new TableCell();

                                tc.CssClass = "ms-vb2";

                                tc.Text = SPHttpUtility.HtmlEncodeAllowSimpleTextFormatting(list.Description);

                                tr.Cells.Add(tc);

                                #endregion

                                #region Enabled CheckBox

                                TableCell enableTC = new TableCell();

                                enableTC.CssClass = "ms-vb2";

                                CheckBox box = new CheckBox();
                                box.ID = list.ID.ToString();
                                box.ToolTip = list.Title;
                                box.Attributes["value"] = list.ID.ToString();

                                // Re-points destinationWeb at the saved node for webId. If there
                                // is none, destinationWeb keeps whatever it referenced before, so
                                // the check below tests against that object.
                                GetCurrentListCollection(webId, destinationWebs);

                                // A saved list ID makes the box start checked. That check state is
                                // then posted back and read by CollectSettings.
                                if (destinationWeb.Contains(list.ID.ToString()))
                                {
                                    box.Checked = true;

                                    ++checkedOptions;
                                }

                                #endregion

                                #region Permission Management

                                TableCell permissionManagementTC = new TableCell();
                                permissionManagementTC.CssClass = "ms-vb2";

                                HyperLink popupLink = new HyperLink();
                                popupLink.ID = "link_" + list.ID.ToString();
                                popupLink.Text = "Manage Permission...";
                                popupLink.ToolTip = "Manage permission for current list";
                                popupLink.NavigateUrl = string.Format("javascript: void(0);");
                                popupLink.Attributes.Add("ListID", list.ID.ToString());
                                popupLink.Attributes["onclick"] = string.Format("javascript:ElriFen_ShowPermissionManagement" +
                                    "(this, '{0}', '{1}', {2}, {3}, '{4}', '{5}', '{6}', '{7}', '{8}');",
                                    BackgroundPanelID,
                                    PopupPanelID,
                                    PopupWidth, PopupHeight,
                                    PopupIframeID,
                                    string.Format(PopupIframeUrlFormat, this.Site.ID.ToString(), webId, list.ID.ToString()),
                                    PermissionSettingFormRes.PopupTitleText,
                                    PermissionSettingFormRes.PopupCloseButtonText,
                                    PermissionSettingFormRes.PopupClosingWarningMessageText);

                                // An empty display value leaves the link visible, while "none"
                                // hides it until the list is enabled.
                                popupLink.Style.Add(HtmlTextWriterStyle.Display, box.Checked ? "" : "none");

                                enableTC.Controls.Add(box);

                                checkboxes.Add(box);

                                permissionManagementTC.Controls.Add(popupLink);

                                tr.Cells.Add(enableTC);

                                tr.Cells.Add(permissionManagementTC);

                                #endregion

                                switch (list.BaseTemplate)
                                {
                                    case SPListTemplateType.DocumentLibrary:
                                        rows4DocumentlList.Add(tr);
                                        break;
                                    case SPListTemplateType.PictureLibrary:
                                        rows4PictureList.Add(tr);
                                        break;
                                    default:
                                        rows4CustomList.Add(tr);
                                        break;
                                }

                                // Counted only for lists that produced a row, after their row was
                                // added to a group.
                                ++options;
                            }
                        }
                    }
                }
            }
            catch (Exception) { }

            #region If catagories are lack of content, remedy it.

            if (rows4DocumentlList.Count == 1)
            {
                tr = new TableRow();

                tc = new TableCell();

                tc.CssClass = "ms-vb2";

                tc.Attributes["colspan"] = "5";

                tc.Text = PermissionSettingFormRes.NoDocumentLibraryWarningMessageText;

                tr.Cells.Add(tc);

                rows4DocumentlList.Add(tr);
            }

            if (rows4PictureList.Count == 1)
            {
                tr = new TableRow();

                tc = new TableCell();

                tc.CssClass = "ms-vb2";

                tc.Attributes["colspan"] = "5";

                tc.Text = PermissionSettingFormRes.NoPictureLibraryWarningMessageText;

                tr.Cells.Add(tc);

                rows4PictureList.Add(tr);
            }

            if (rows4CustomList.Count == 1)
            {
                tr = new TableRow();

                tc = new TableCell();

                tc.CssClass = "ms-vb2";

                tc.Attributes["colspan"] = "5";

                tc.Text = PermissionSettingFormRes.NoListsWarningMessageText;

                tr.Cells.Add(tc);

                rows4CustomList.Add(tr);
            }

            #endregion

            #region Add header and data

            TableRow headRow = new TableRow();

            #region Name Columns

            TableHeaderCell headCell = new TableHeaderCell();

            headCell.CssClass = "ms-vh2-nofilter";

            headCell.Text = "&nbsp;";

            headRow.Cells.Add(headCell);

            headCell = new TableHeaderCell();

            headCell.CssClass = "ms-vh2-nofilter";

            headCell.Text = PermissionSettingFormRes.ColumnHeaderNameText;

            headRow.Cells.Add(headCell);

            headCell = new TableHeaderCell();

            headCell.CssClass = "ms-vh2-nofilter";

            headCell.Text = PermissionSettingFormRes.ColumnHeaderDescriptionText;

            headRow.Cells.Add(headCell);

            #endregion

            #region Enabled Column

            headCell = new TableHeaderCell();

            headCell.CssClass = "ms-vh2-nofilter";

            headCell.ToolTip = PermissionSettingFormRes.ColumnHeaderEnabledText;

            HtmlImage checkAllImage = new HtmlImage();
            // The options != 0 guard keeps a web with no eligible lists from showing as all
            // checked. For example, 3 rows with 3 saved give value "1" and the checked image. 3
            // rows with 2 saved, or 0 rows, give "0".
            if (options != 0 && options == checkedOptions)
            {
                checkAllImage.Attributes["value"] = "1";
                checkAllImage.Src = string.Format(CheckAllImageSrcFormat, ProjectGlobal.ProjectName);
            }
            else
            {
                checkAllImage.Attributes["value"] = "0";
                checkAllImage.Src = string.Format(UncheckAllImageSrcFormat, ProjectGlobal.ProjectName);
            }
            checkAllImage.Attributes["onclick"] = string.Format(
                "javascript:ElriFen_CheckAllOnCheckChanged(this, '{0}', '{1}');",
                string.Format(CheckAllImageSrcFormat, ProjectGlobal.ProjectName),
                string.Format(UncheckAllImageSrcFormat, ProjectGlobal.ProjectName));
            if (!isValidLicense)
            {
                checkAllImage.Attributes["disabled"] = "disabled";
            }

            headCell.Controls.Add(checkAllImage);

            headRow.Cells.Add(headCell);

            #endregion

            #region PMC Column

            headCell = new TableHeaderCell();

            headCell.CssClass = "ms-vh2-nofilter";

            headCell.Text = "";

            headRow.Cells.Add(headCell);

            #endregion

            ListTable.Rows.Add(headRow);
            ListTable.Rows.AddRange(rows4DocumentlList.ToArray());
            ListTable.Rows.AddRange(rows4PictureList.ToArray());
            ListTable.Rows.AddRange(rows4CustomList.ToArray());

            #endregion
        }

        /// <summary>
        /// Accepts exactly seven base templates. CollectSettings maps the same seven to
        /// DestinationListType, so adding a template here also needs a mapping there.
        /// </summary>
        private bool IsValidDestinationList(SPList list)
        {
            return list.BaseTemplate == SPListTemplateType.GenericList ||
                    list.BaseTemplate == SPListTemplateType.DocumentLibrary ||
                    list.BaseTemplate == SPListTemplateType.Announcements ||
                    list.BaseTemplate == SPListTemplateType.Tasks ||
                    list.BaseTemplate == SPListTemplateType.PictureLibrary ||
                    list.BaseTemplate == SPListTemplateType.CustomGrid ||
                    list.BaseTemplate == SPListTemplateType.IssueTracking;
        }

        #endregion
        
        #region Site Action Session

        private void ManagePermission()
        {
            // Only site collection administrators may use the page. Everyone else is redirected to
            // AccessDenied.aspx with a Source parameter holding the URL-encoded current request
            // URL.
            if (!Web.CurrentUser.IsSiteAdmin)
            {
                SPUtility.Redirect("AccessDenied.aspx", SPRedirectFlags.UseSource | SPRedirectFlags.Static,
                    HttpContext.Current, string.Format("Source={0}", SPEncode.UrlEncode(Page.Request.Url.ToString())));
            }
        }

        /// <summary>
        /// Fills the license section and sets isValidLicense from the license utility. If anything
        /// throws, the remaining assignments are skipped and the page stays in the disabled,
        /// unlicensed state.
        /// </summary>
        private void ManageLicense()
        {
            try
            {
                LicenseUtilityEx licenseUtility = ProjectGlobal.GetLicenseUtility(Site);

                LicenseLink.Visible = true;

                LicenseLink.Target = "_blank";

                LicenseLink.NavigateUrl = licenseUtility.LicensePageUrl;

                LicenseLink.Text = licenseUtility.LicenseManagementMessage;

                isValidLicense = licenseUtility.LicenseValid;

                LicenseMangementSectionLabel.Text = OIServiceRes.LicenseManagementSecionHeader;

                LicenseManagementSectionDescriptionLabel.Text = OIServiceRes.LicenseManagementSectionDescription;
            }
            catch (Exception) { }
        }

        #endregion

        #region ListSettings Process

        private void LoadSettings()
        {
            string encrypted = string.Empty;

            // The property read is wrapped so that an UnauthorizedAccessException is retried
            // through SecurityUtility.RunWithElevatedPrivileges against the same site ID.
            SPSecurity.CodeToRunElevated codeToRunElevated = delegate()
            {
                try
                {
                    encrypted = this.Site.RootWeb.Properties[ProjectGlobal.ElriFenOutlookIntegrationDestinationListSettingsKey];
                }
                catch (UnauthorizedAccessException)
                {
                    SecurityUtility.RunWithElevatedPrivileges(this.Site.ID, delegate(SPSite delegateSite)
                    {
                        encrypted = delegateSite.RootWeb.Properties[ProjectGlobal.ElriFenOutlookIntegrationDestinationListSettingsKey];
                    });
                }
            };

            // encrypted is captured by the delegate, so the value read inside it is available
            // after this call returns.
            SecurityUtility.RunWithoutAccessDenied(codeToRunElevated);

            try
            {
                // Reverses SaveSettings: the stored text is decrypted with the feature ID string
                // as key, then XML-deserialized into a DestinationSite. If the property is missing
                // or cannot be decrypted or parsed, the exception is swallowed and destinationWebs
                // keeps its empty initial list.
                DestinationSite destinationSite = XmlSerializerT<DestinationSite>.Deserialize(
                    TripleDESEncrypt.Decrypt(encrypted, ProjectGlobal.FeatureId.ToString()));

                this.destinationWebs = destinationSite.Webs;
            }
            catch (Exception) { }
        }

        private void SaveSettings()
        {
            // Site-level fields are refreshed from the current site collection on every save. The
            // webs tree is stored as it stands after CollectSettings.
            DestinationSite destinationSite = new DestinationSite();

            destinationSite.ID = Site.ID.ToString();

            destinationSite.Title = Site.PortalName;

            destinationSite.Url = Site.Url;

            destinationSite.Webs = destinationWebs;

            // Serialization and encryption must stay the exact inverse of LoadSettings, using the
            // same key and type, or saved settings will fail to load and be silently dropped.
            string settingsInfo = TripleDESEncrypt.Encrypt(
                XmlSerializerT<DestinationSite>.Serialize(destinationSite), ProjectGlobal.FeatureId.ToString());

            // Uses the same key as LoadSettings. If the direct write raises
            // UnauthorizedAccessException, it is repeated through the elevated delegate.
            SPSecurity.CodeToRunElevated codeToRunElevated = delegate()
            {
                try
                {
                    this.Site.RootWeb.Properties[ProjectGlobal.ElriFenOutlookIntegrationDestinationListSettingsKey] = settingsInfo;

                    // AllowUnsafeUpdates is switched on only around Properties.Update() and
                    // switched back off afterwards.
                    this.Site.RootWeb.AllowUnsafeUpdates = true;

                    this.Site.RootWeb.Properties.Update();

                    this.Site.RootWeb.AllowUnsafeUpdates = false;
                }
                catch (UnauthorizedAccessException)
                {
                    SecurityUtility.RunWithElevatedPrivileges(this.Site.ID, delegate(SPSite delegateSite)
                    {
                        delegateSite.RootWeb.AllowUnsafeUpdates = true;

                        delegateSite.RootWeb.Properties[ProjectGlobal.ElriFenOutlookIntegrationDestinationListSettingsKey] = settingsInfo;

                        delegateSite.RootWeb.Properties.Update();

                        delegateSite.RootWeb.AllowUnsafeUpdates = false;
                    });
                }
            };

            SecurityUtility.RunWithoutAccessDenied(codeToRunElevated);
        }

        #endregion

        /// <summary>
        /// Merges the posted checkbox states for currentWebID into destinationWeb, rebuilding each
        /// checked list's entry and its folder tree. It then detaches the web's node from
        /// destinationWebs and reinserts it under its ancestors. Unchecked lists are removed.
        /// Requires currentWebID to be a GUID string and checkboxes to belong to that web, as
        /// restored in OnLoad; otherwise the Guid constructor or the list lookup throws.
        /// </summary>
        private void CollectSettings()
        {
            string listGuid = null;

            SPList destinationList = null;

            using (SPWeb web = Site.AllWebs[new Guid(currentWebID)])
            {
                foreach (CheckBox box in checkboxes)
                {
                    #region Collect Destination List

                    listGuid = box.ID;

                    // Every list on the page is removed first, so an unchecked box deletes its
                    // saved entry and a checked one is rebuilt with current titles, URLs and
                    // folders.
                    destinationWeb.Remove(listGuid); //remove the old one

                    if (box.Checked)
                    {
                        destinationList = web.Lists[new Guid(listGuid)];

                        DestinationList dstList = new DestinationList();

                        dstList.ID = listGuid;

                        // The root folder name is stored as the internal name, and its
                        // server-relative URL is stored as the list URL.
                        dstList.InternalName = destinationList.RootFolder.Name;

                        dstList.Title = destinationList.Title;

                        dstList.Url = destinationList.RootFolder.ServerRelativeUrl;

                        SPListTemplateType listType = destinationList.BaseTemplate;

                        switch (listType)
                        {
                            case SPListTemplateType.GenericList:
                                dstList.Type = DestinationListType.GenericList;
                                break;
                            case SPListTemplateType.Tasks:
                                dstList.Type = DestinationListType.Tasks;
                                break;
                            case SPListTemplateType.DocumentLibrary:
                                dstList.Type = DestinationListType.DocumentLibrary;
                                break;
                            case SPListTemplateType.Announcements:
                                dstList.Type = DestinationListType.Announcements;
                                break;
                            case SPListTemplateType.PictureLibrary:
                                dstList.Type = DestinationListType.PictureLibrary;
                                break;
                            case SPListTemplateType.CustomGrid:
                                dstList.Type = DestinationListType.CustomGrid;
                                break;
                            // IssueTracking is accepted by IsValidDestinationList, so it is mapped
                            // here as well. Any other unmatched template leaves Type at its
                            // default.
                            default:
                                if (listType == SPListTemplateType.IssueTracking)
                                {
                                    dstList.Type = DestinationListType.IssueTracking;
                                }
                                break;
                        }

                        dstList.Available = true;

                        #region Collect Destination Folder

                        // Only top-level folders are gathered here. Their descendants are added
                        // recursively by AddSubFolder.
                        List<SPFolder> folders = new List<SPFolder>();

                        int folderCount = 0;

                        // List.Folders returns folder items at every depth, so the parent check
                        // below keeps only those directly under the root folder. For example,
                        // "Root/A" is kept while "Root/A/B" is skipped and reached later through
                        // A's SubFolders.
                        SPListItemCollection items = destinationList.Folders;

                        foreach (SPListItem item in items)
                        {
                            SPFolder folder = item.Folder;

                            if (folder.ParentFolder.Url.Equals(destinationList.RootFolder.Url))
                            {
                                folders.Add(folder);

                                ++folderCount;
                            }
                        }

                        // dstList.Folders is assigned only when at least one top-level folder
                        // exists. Otherwise it keeps its default value.
                        if (folderCount > 0)
                        {
                            List<DestinationFolder> dstFolders = new List<DestinationFolder>();

                            DestinationFolder dstFolder = null;

                            foreach (SPFolder folder in folders)
                            {
                                dstFolder = new DestinationFolder();

                                dstFolder.ID = folder.UniqueId.ToString();

                                dstFolder.InternalName = folder.Name;

                                dstFolder.Name = folder.Name;

                                dstFolder.Url = folder.Url;

                                dstFolder.ServerRelativeUrl = folder.ServerRelativeUrl;

                                dstFolder.ParentListID = destinationList.ID.ToString();

                                dstFolder.ItemID = folder.Item.ID;

                                dstFolder.Available = true;

                                AddSubFolder(dstFolder, folder.SubFolders, destinationList.ID.ToString());

                                dstFolders.Add(dstFolder);
                            }

                            dstList.Folders = dstFolders;
                        }

                        #endregion

                        // Adds the rebuilt entry to destinationWeb.Lists, which may be the node
                        // inside destinationWebs that GetCurrentListCollection pointed to.
                        destinationWeb.Lists.Add(dstList);
                    }

                    #endregion
                }

                #region Collect Destination Web

                List<DestinationWeb> originalSubWebs = new List<DestinationWeb>();

                // Detaches the old node for this web from anywhere in the tree, keeping its
                // SubWebs, so the node can be reinserted with fresh metadata and without becoming
                // a duplicate.
                RemoveDestinationWeb(currentWebID, destinationWebs, ref originalSubWebs);

                // The web is kept only if it still has saved lists or has saved subwebs below it.
                // A web with neither simply stays removed from the tree.
                if (destinationWeb.Count > 0 || (originalSubWebs != null && originalSubWebs.Count > 0))
                {
                    destinationWeb.ID = currentWebID;
                    destinationWeb.Title = web.Title;
                    destinationWeb.Url = web.Url;
                    destinationWeb.ServerRelativeUrl = web.ServerRelativeUrl;
                    destinationWeb.Available = true;
                    // Restores the detached node's children, so saved subwebs survive when their
                    // parent's own lists change.
                    destinationWeb.SubWebs = originalSubWebs;

                    bool isExist = false;
                    
                    // isExist must start false, because AddDestinationWeb reads it to tell whether
                    // a parent node was found in the tree.
                    AddDestinationWeb(destinationWeb, ref destinationWebs, ref isExist, web);
                }

                #endregion
            }
        }

        /// <summary>
        /// Copies every subfolder of a folder into parentFolder.SubFolders, depth first, tagging
        /// each with the owning list ID. For example, folder A containing B containing C yields
        /// A.SubFolders = [B] and B.SubFolders = [C].
        /// </summary>
        private void AddSubFolder(DestinationFolder parentFolder, SPFolderCollection subFolders, string parentListId)
        {
            int subFolderCount = subFolders.Count;

            if (subFolderCount > 0)
            {
                DestinationFolder dstFolder;

                foreach (SPFolder subFolder in subFolders)
                {
                    // Subfolders without a list item are skipped, since ItemID is read from that
                    // item.
                    if (subFolder.Item != null)
                    {
                        dstFolder = new DestinationFolder();

                        dstFolder.ID = subFolder.UniqueId.ToString();

                        dstFolder.InternalName = subFolder.Name;

                        dstFolder.Name = subFolder.Name;

                        dstFolder.Url = subFolder.Url;

                        dstFolder.ServerRelativeUrl = subFolder.ServerRelativeUrl;

                        dstFolder.ParentListID = parentListId;

                        dstFolder.ItemID = subFolder.Item.ID;

                        dstFolder.Available = true;

                        AddSubFolder(dstFolder, subFolder.SubFolders, parentListId);

                        parentFolder.SubFolders.Add(dstFolder);
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first search that removes the first node with webId at each level it reaches and
        /// hands back that node's SubWebs through originalSubWebs. A match in a nested level does
        /// not stop the search of later siblings at outer levels.
        /// </summary>
        private void RemoveDestinationWeb(string webId, List<DestinationWeb> webs, ref List<DestinationWeb> originalSubWebs)
        {
            foreach (DestinationWeb web in webs)
            {
                if (web.ID == webId)
                {
                    originalSubWebs = web.SubWebs;

                    // The break right after Remove is required: continuing the foreach over a list
                    // modified this way would throw InvalidOperationException.
                    webs.Remove(web);

                    break;
                }
                else if (web.SubWebs != null && web.SubWebs.Count > 0)
                {
                    RemoveDestinationWeb(webId, web.SubWebs, ref originalSubWebs);
                }
            }
        }

        /// <summary>
        /// Clears the Lists of the node with webId, searching nested SubWebs depth first and
        /// stopping a level's loop at the first direct match.
        /// </summary>
        private void RemoveDestinationWebLists(string webId, List<DestinationWeb> webs)
        {
            foreach (DestinationWeb web in webs)
            {
                if (web.ID == webId)
                {
                    web.Lists.Clear();

                    break;
                }
                else if (web.SubWebs != null && web.SubWebs.Count > 0)
                {
                    RemoveDestinationWebLists(webId, web.SubWebs);
                }
            }
        }

        /// <summary>
        /// Starts from null and returns a direct match at this level immediately. Otherwise it
        /// assigns the result of searching each entry's SubWebs in turn, so a later sibling's
        /// search replaces an earlier one's result.
        /// </summary>
        private DestinationWeb GetOriginalDestinationWeb(string webId, List<DestinationWeb> webs)
        {
            DestinationWeb web = null;

            foreach (DestinationWeb w in webs)
            {
                if (w.ID == webId)
                {
                    web = w;

                    break;
                }
                else if (w.SubWebs != null && w.SubWebs.Count > 0)
                {
                    web = GetOriginalDestinationWeb(webId, w.SubWebs);
                }
            }

            return web;
        }

        /// <summary>
        /// True when the web has saved entries. Otherwise the result comes from its SubWebs, each
        /// iteration replacing the previous result, so the last subweb decides.
        /// </summary>
        private bool ExistDestinationList(DestinationWeb web)
        {
            bool exist = false;

            if (web.Count > 0)
            {
                exist = true;
            }
            else
            {
                foreach (DestinationWeb w in web.SubWebs)
                {
                    exist = ExistDestinationList(w);
                }
            }

            return exist;
        }

        /// <summary>
        /// Searches for webId depth first and returns the match through the ref parameter. The
        /// return value is the result of the most recent match or recursive search at each level.
        /// </summary>
        private bool ExistDestinationWeb(string webId, List<DestinationWeb> webs, ref DestinationWeb web)
        {
            bool exist = false;

            foreach (DestinationWeb w in webs)
            {
                if (w.ID == webId)
                {
                    web = w;

                    exist = true;

                    break;
                }
                else
                {
                    // Reassigning the webs parameter does not change what the foreach walks,
                    // because the loop already holds the original list's enumerator.
                    webs = w.SubWebs;

                    if (webs != null && webs.Count > 0)
                    {
                        exist = ExistDestinationWeb(webId, webs, ref web);
                    }
                }
            }

            return exist;
        }

        /// <summary>
        /// Links currentDstWeb into currentWebs under its parent. If the parent node is missing, a
        /// parent node is created from the SPWeb and the method recurses upward until a node is
        /// found or the root web is reached. For example, saving C under B under root A into an
        /// empty tree creates B holding C, then A holding B, and A is added at the top level. If A
        /// already exists, B is attached to it and the recursion stops.
        /// </summary>
        private void AddDestinationWeb(DestinationWeb currentDstWeb, ref List<DestinationWeb> currentWebs, ref bool exist, SPWeb currentSPWeb)
        {
            bool isRootWeb = currentSPWeb.IsRootWeb;
            currentDstWeb.IsRootWeb = isRootWeb;

            SPWeb parentSPWeb;
            parentSPWeb = isRootWeb ? null : currentSPWeb.ParentWeb;

            // The root web has no parent, so Guid.Empty's string stands in as its ParentID.
            // UpdateDestinationWeb then only attaches it if some node has that ID.
            currentDstWeb.ParentID = isRootWeb ? Guid.Empty.ToString() : parentSPWeb.ID.ToString();

            currentDstWeb.Available = true;

            // exist is shared by reference through the whole upward recursion. Once any level
            // finds its parent, the levels above it stop creating nodes.
            UpdateDestinationWeb(currentDstWeb, currentWebs, ref exist);

            if (!exist)
            {
                if (isRootWeb)
                {
                    currentWebs.Add(currentDstWeb);
                }
                else
                {
                    // The new parent node carries only the parent's ID, title and URLs, and it
                    // gains a place in the tree through the recursive call below.
                    DestinationWeb parentDstWeb = new DestinationWeb(currentDstWeb.ParentID,
                        parentSPWeb.Title,
                        parentSPWeb.Url,
                        parentSPWeb.ServerRelativeUrl);

                    currentDstWeb.ParentWeb = parentDstWeb;

                    parentDstWeb.SubWebs.Add(currentDstWeb);

                    // Recursion continues with the parent SPWeb, so that parent's IsRootWeb and
                    // ParentID are computed on the next call.
                    AddDestinationWeb(parentDstWeb, ref currentWebs, ref exist, parentSPWeb);
                }
            }
        }

        /// <summary>
        /// Depth-first search for the node whose ID equals currentDstWeb.ParentID. It appends
        /// currentDstWeb to that node's SubWebs, sets the back reference and reports success
        /// through exist. Adding to w.SubWebs does not alter the list being enumerated, so the loop
        /// can still break safely.
        /// </summary>
        private void UpdateDestinationWeb(DestinationWeb currentDstWeb, List<DestinationWeb> currentWebs, ref bool exist)
        {
            foreach (DestinationWeb w in currentWebs)
            {
                if (w.ID == currentDstWeb.ParentID)
                {
                    currentDstWeb.ParentWeb = w;

                    currentDstWeb.Available = true;

                    w.SubWebs.Add(currentDstWeb);

                    exist = true;

                    break;
                }
                else if (w.SubWebs != null && w.SubWebs.Count > 0)
                {
                    UpdateDestinationWeb(currentDstWeb, w.SubWebs, ref exist);
                }
            }
        }

        /// <summary>
        /// Points destinationWeb at the node in webs whose ID matches, searching nested SubWebs
        /// depth first. The node is referenced, not copied, so later edits land in the tree. If no
        /// node matches, destinationWeb is left as it was, and any exception during the walk ends
        /// the search with it unchanged.
        /// </summary>
        private void GetCurrentListCollection(string currentWebId, List<DestinationWeb> webs)
        {
            try
            {
                foreach (DestinationWeb web in webs)
                {
                    if (web.ID == currentWebId)
                    {
                        destinationWeb = web;

                        break;
                    }
                    else
                    {
                        GetCurrentListCollection(currentWebId, web.SubWebs);
                    }
                }
            }
            catch (Exception) { }
        }

		#endregion

        #region JavaScript Methods

        /// <summary>
        /// Registers jQuery and the page's PermissionSettings.js under two different keys, because
        /// a second include registered with the same key is ignored. Both Cancel buttons also get
        /// an onclick that returns false when the user declines the confirm, which stops the
        /// postback. The warning text is placed unescaped inside a double-quoted JavaScript string.
        /// </summary>
        private void RegisterJavascript()
        {
            #region register js file

            #region ajax

            var clientScriptIncludeKey = "OutlookIntegrationJavaScript";

            var clientScriptIncludeUrl = string.Format("/_layouts/{0}/Scripts/jquery-1.3.2.js", ProjectGlobal.ProjectName);

            // The URL is suffixed by UrlUtility based on the executing assembly, and the resulting
            // URL is what the page includes.
            var clientScriptIncludeSuffixedUrl = UrlUtility.MakeSuffixedJavascriptUrl(clientScriptIncludeUrl, Assembly.GetExecutingAssembly());

            this.Page.ClientScript.RegisterClientScriptInclude(clientScriptIncludeKey, clientScriptIncludeSuffixedUrl);

            #endregion

            #region popup

            clientScriptIncludeUrl = string.Format("/_layouts/{0}/Scripts/PermissionSettings.js", ProjectGlobal.ProjectName);

            clientScriptIncludeSuffixedUrl = UrlUtility.MakeSuffixedJavascriptUrl(clientScriptIncludeUrl, Assembly.GetExecutingAssembly());

            this.Page.ClientScript.RegisterClientScriptInclude(clientScriptIncludeKey + "Permission", clientScriptIncludeSuffixedUrl);

            #endregion

            #endregion

            // register confirm dialog
            this.CancelButtonTop.Attributes["onclick"] = this.CancelButtonBottom.Attributes["onclick"] =
               "if(!confirm(\"" + PermissionSettingFormRes.ClosingPageWarningMessageText + "\")) return false;";
        }

        #endregion
	}
}
