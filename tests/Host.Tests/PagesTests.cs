/*
 * Drives the admin and layouts pages over HTTP the way a browser does. Request sends Basic
 * credentials on every call and never follows redirects, so each test can inspect the Location
 * header as well as the HTML. Post rebuilds a page's form from its own hidden inputs plus the
 * fields a test supplies, which carries over the page state that a postback needs. Tests that
 * change the client storage clear it in a finally block, so that other tests find the storage
 * unconfigured.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml;
using Xunit;

namespace ElriFen.Tests.Host
{
    /// <summary>The product's admin pages in the host, used as a browser uses them: GET, then POST of the page's own form.</summary>
    [Collection("Host")]
    public class PagesTests
    {
        /// <summary>
        /// Central Administration path of the product pages; LayoutsPages is the path used under a
        /// site.
        /// </summary>
        private const string AdminPages = "_admin/ElriFen.OutlookIntegrationService/";
        private const string LayoutsPages = "_layouts/ElriFen.OutlookIntegrationService/";
        /// <summary>
        /// Name prefix shared by the account input controls in the storage form's posted field
        /// names.
        /// </summary>
        private const string Account = "ctl00$PlaceHolderMain$ManagementSection$AccountInputForm$";

        private readonly HostFixture host;

        public PagesTests(HostFixture host)
        {
            this.host = host;
        }

        #region Browser

        /// <summary>
        /// Result of one request: the requested URL (used to resolve a form's action), status code,
        /// redirect target and body.
        /// </summary>
        private class Page
        {
            public string Url;
            public int Status;
            public string Location;
            public string Html;
        }

        private Page Request(string url, string body)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            // Redirects stay visible: tests assert on Location, for example "&SiteId=" or the
            // AccessDenied page.
            request.AllowAutoRedirect = false;
            // The Basic header is set up front, so the server never has to challenge first.
            request.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(host.Admin.UserName + ":" + host.Admin.Password));
            if (body != null)
            {
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex)
            {
                // Error statuses raise WebException; taking its response lets 4xx and 5xx pages be
                // read like any other page.
                response = (HttpWebResponse)ex.Response;
            }
            using (response)
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                return new Page { Url = url, Status = (int)response.StatusCode, Location = response.Headers["Location"], Html = reader.ReadToEnd() };
            }
        }

        private Page Get(string url)
        {
            return Request(url, null);
        }

        /// <summary>Posts the page's form: its hidden fields and the given fields (a button's name included to click it).</summary>
        private Page Post(Page page, params string[] namesAndValues)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            // Every hidden input is carried over by name and value; later duplicates overwrite
            // earlier ones.
            foreach (Match input in Regex.Matches(page.Html, "<input[^>]*type=\"hidden\"[^>]*>"))
            {
                fields[Attribute(input.Value, "name")] = Attribute(input.Value, "value");
            }
            // Given fields are applied after the hidden ones, so they win on a name clash; a
            // button's name and value mark which button was clicked.
            for (int index = 0; index < namesAndValues.Length; index += 2)
            {
                fields[namesAndValues[index]] = namesAndValues[index + 1];
            }
            // The first form's action is resolved against the page's own URL, so a relative action
            // such as "ClientManagementForm.aspx" posts back to the same folder.
            string action = Attribute(Regex.Match(page.Html, "<form[^>]*>").Value, "action");
            // Names and values are URL-encoded separately, so '$' in control names and '&' in
            // values survive.
            return Request(new Uri(new Uri(page.Url), action).ToString(),
                string.Join("&", fields.Select(field => HttpUtility.UrlEncode(field.Key) + "=" + HttpUtility.UrlEncode(field.Value))));
        }

        private static string Attribute(string tag, string name)
        {
            // Matches only double-quoted attributes preceded by whitespace. A missing attribute
            // gives an empty string. The value is HTML-decoded, so an encoded '&' in an href
            // compares as '&'.
            return HttpUtility.HtmlDecode(Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"").Groups[1].Value);
        }

        /// <summary>The opening tag of the element with the id.</summary>
        private static string Tag(Page page, string id)
        {
            // The id is regex-escaped; an unmatched id yields an empty string, on which the
            // callers' Contains assertions fail.
            return Regex.Match(page.Html, "<[^>]*\\sid=\"" + Regex.Escape(id) + "\"[^>]*>").Value;
        }

        #endregion

        [Fact]
        public void SettingsMainPageLinksToTheStorageTheClientsAndTheLicence()
        {
            Page page = Get(host.AdminUrl + AdminPages + "SettingsMainPage.aspx");

            Assert.Equal(200, page.Status);
            // The first two links are relative to the page, while the licence link is
            // server-relative; the three hrefs are compared in the order of the link ids.
            Assert.Equal(new[] { "DataManagementForm.aspx?Source=/_admin/ElriFen.OutlookIntegrationService/SettingsMainPage.aspx",
                "DataManagementForm.aspx?op=mc", "/_admin/ElriFen.OutlookIntegrationService/LicenseManagementForm.aspx" },
                new[] { "DataStorageHyperLink", "ManageClientHyperLink", "LicenseManagementHyperLink" }
                    .Select(link => Attribute(Tag(page, "ctl00_PlaceHolderMain_" + link), "href")));
        }

        [Fact]
        public void DataManagementFormConfiguresTheClientStorageAndClearsIt()
        {
            string form = host.AdminUrl + AdminPages + "DataManagementForm.aspx";
            // Without configured storage the form redirects to a URL ending in an empty SiteId
            // parameter; that redirect is also the marker of the unconfigured state.
            Page redirect = Get(form + "?Source=/_admin/ElriFen.OutlookIntegrationService/SettingsMainPage.aspx");
            Assert.EndsWith("&SiteId=", redirect.Location);
            Page page = Get(new Uri(new Uri(form), redirect.Location).ToString());
            // The site id is the value of the option whose text is the host URL without its
            // trailing slash.
            string siteId = Regex.Match(page.Html, "<option value=\"([^\"]*)\">" + Regex.Escape(host.Url.TrimEnd('/')) + "<").Groups[1].Value;
            // Storage is cleared in finally, so a failed assertion does not leave it configured
            // for other tests.
            try
            {
                Page answer = Post(page, "ctl00$PlaceHolderMain$ManagementSection$SiteInputForm$SiteColSelector$SiteList", siteId,
                    Account + "UsernameTextBox", "svc", Account + "PasswordTextBox", "pw", "ctl00$PlaceHolderMain$SubmitButton", "OK");

                Assert.Contains("Successfully saved!", answer.Html);
                // Saving creates the "Client Manifest Database" list; its fields are keyed by
                // display name to check their types.
                XmlElement list = host.Soap(host.Url, "Lists", "GetList", "<listName>Client Manifest Database</listName>");
                Dictionary<string, XmlElement> fields = list.GetElementsByTagName("Field").Cast<XmlElement>().ToDictionary(f => f.GetAttribute("DisplayName"));
                Assert.Equal(new[] { "Text", "Text", "Choice" }, new[] { "Computer name", "Client code", "Status" }.Select(f => fields[f].GetAttribute("Type")));
                // Once storage is configured, op=mc redirects to the list's default view instead
                // of back to the form.
                string view = Get(form + "?op=mc").Location;
                Assert.Equal(host.Url + "Lists/Client Manifest Database/AllItems.aspx", view);
                Assert.Contains("<th>Computer name</th><th>Client code</th><th>Status</th>", Get(view).Html);
                // The receivers are attached: without a licence no client can be added.
                XmlElement result = host.Soap(host.Url, "Lists", "UpdateListItems", "<listName>Client Manifest Database</listName><updates><Batch>"
                    + "<Method ID=\"1\" Cmd=\"New\"><Field Name=\"Title\">PC-1</Field><Field Name=\"" + fields["Status"].GetAttribute("Name")
                    + "\">Registered</Field></Method></Batch></updates>");
                Assert.Contains("no valid license", result.InnerText);
                // Neither a link nor a post from elsewhere clears the storage, only the form's own postback.
                Get(form + "?op=clearData");
                Request(form + "?op=clearData", "__EVENTTARGET=");
                Assert.Equal(view, Get(form + "?op=mc").Location);
            }
            finally
            {
                // Posting the clearData page's own form with nothing but its hidden fields is the
                // postback that clears storage, after which the form redirects back to "&SiteId=".
                Assert.EndsWith("&SiteId=", Post(Get(form + "?op=clearData")).Location);
            }
            // Checked again outside finally, so a clear that fails to take effect is also caught
            // when the test body passed.
            Assert.EndsWith("&SiteId=", Get(form + "?op=mc").Location);
        }

        [Fact]
        public void DataManagementFormRefusesAnEmptyAccount()
        {
            string form = host.AdminUrl + AdminPages + "DataManagementForm.aspx";
            // The empty SiteId is given up front, so no redirect is needed before reading the site
            // list.
            Page page = Get(form + "?Source=/_admin/ElriFen.OutlookIntegrationService/SettingsMainPage.aspx&SiteId=");
            string siteId = Regex.Match(page.Html, "<option value=\"([^\"]*)\">" + Regex.Escape(host.Url.TrimEnd('/')) + "<").Groups[1].Value;

            // Only the username is empty; the password is supplied, so the validators' messages
            // come from that one field.
            Page answer = Post(page, "ctl00$PlaceHolderMain$ManagementSection$SiteInputForm$SiteColSelector$SiteList", siteId,
                Account + "UsernameTextBox", "", Account + "PasswordTextBox", "pw", "ctl00$PlaceHolderMain$SubmitButton", "OK");

            Assert.Contains(">You must specify a value for this required field.<", answer.Html);
            Assert.Contains(">Username must be specified<", answer.Html);
            // The refused post saved nothing: the form still reports no storage.
            Assert.EndsWith("&SiteId=", Get(form + "?op=mc").Location);
        }

        [Fact]
        public void LicenseManagementFormShowsTheProductAndRefusesEveryCode()
        {
            Page page = Get(host.AdminUrl + AdminPages + "LicenseManagementForm.aspx");
            Assert.Contains("id=\"ctl00_PlaceHolderMain_ProductNameLabel\">ElriFen Outlook Integration Service<", page.Html);
            Assert.Contains("id=\"ctl00_PlaceHolderMain_ProductVersionLabel\">2.1.510.0<", page.Html);
            // The farm id is shown as a braced GUID in lowercase hex.
            Assert.Matches("id=\"ctl00_PlaceHolderMain_FarmIDLabel\">\\{[0-9a-f-]{36}\\}<", page.Html);

            // Both posts start from the same fetched page, so each sends the same initial form
            // state.
            Page refused = Post(page, "ctl00$PlaceHolderMain$LicenseTextBox", "ABCD-EFGH-1234", "ctl00$PlaceHolderMain$ValidateButton", "Activate");
            Page empty = Post(page, "ctl00$PlaceHolderMain$LicenseTextBox", "", "ctl00$PlaceHolderMain$ValidateButton", "Activate");

            Assert.Contains(">The license code is not valid for this product.<", refused.Html);
            Assert.DoesNotContain("The license code has been activated.", refused.Html);
            Assert.Contains(">Enter a license code.<", empty.Html);
        }

        [Fact]
        public void ClientManagementFormOpensOnlyInCentralAdministration()
        {
            // Same page requested through Central Administration and through a site; only the
            // first may open it.
            Page page = Get(host.AdminUrl + LayoutsPages + "ClientManagementForm.aspx");
            Page denied = Get(host.Url + LayoutsPages + "ClientManagementForm.aspx");

            Assert.Equal(200, page.Status);
            Assert.Contains("<form method=\"post\" action=\"ClientManagementForm.aspx\"", page.Html);
            // From the site the page redirects to AccessDenied, carrying the original address as
            // Source.
            Assert.Contains("/AccessDenied.aspx?Source=", denied.Location);
        }

        [Fact]
        public void PermissionSettingFormListsTheWebsListsButTheLicenceKeepsThemUnchangeable()
        {
            string webUrl = host.CreateWeb(host.Url, "pagesmail", "Pages Mail");
            // The list id comes back braced; trimming and lowercasing gives the form used in the
            // page's control ids.
            string listId = host.AddList(webUrl, "Filed Mail", 101).Trim('{', '}').ToLowerInvariant();

            Page rootWeb = Get(host.Url + LayoutsPages + "PermissionSettingForm.aspx");
            Page mailWeb = Get(webUrl.TrimEnd('/') + "/" + LayoutsPages + "PermissionSettingForm.aspx");

            Assert.Contains(">Shared Documents</a>", rootWeb.Html);
            // A subweb appears in the web selector with a "└" prefix before its title.
            Assert.Contains("└Pages Mail</option>", rootWeb.Html);
            Assert.Contains(">Filed Mail</a>", mailWeb.Html);
            // The list's checkbox and the OK button are both rendered disabled, since no licence
            // is active.
            Assert.Contains("disabled=\"disabled\"", Tag(mailWeb, "ctl00_PlaceHolderMain_" + listId));
            Assert.Contains("disabled=\"disabled\"", Tag(mailWeb, "ctl00_PlaceHolderMain_OKButtonTop"));
            Assert.Contains("PermissionManagementForm.aspx?SiteID=", Tag(mailWeb, "ctl00_PlaceHolderMain_link_" + listId));
        }

        [Fact]
        public void PermissionManagementFormOffersTheWebsRolesForToAndCcButTheLicenceDisablesOk()
        {
            Page settings = Get(host.Url + LayoutsPages + "PermissionSettingForm.aspx");
            // The page is HTML-decoded first, so the popup URL can be found inside quoted script
            // text; the first quoted /_layouts/ path that contains PermissionManagementForm.aspx
            // is taken.
            string popup = Regex.Match(HttpUtility.HtmlDecode(settings.Html), "'(/_layouts/[^']*PermissionManagementForm.aspx[^']*)'").Groups[1].Value;

            // The popup path is server-relative, so it is resolved against the host's URL.
            Page page = Get(new Uri(new Uri(host.Url), popup).ToString());

            // Singleline lets ".*?" cross line breaks, and its laziness stops at the first
            // "</table>", so each check sees only its own role list.
            Assert.Contains(">Full Control - </label>", Regex.Match(page.Html, "<table id=\"RoleForToCheckBoxList\".*?</table>", RegexOptions.Singleline).Value);
            Assert.Contains(">Read - </label>", Regex.Match(page.Html, "<table id=\"RoleForCCCheckBoxList\".*?</table>", RegexOptions.Singleline).Value);
            Assert.Contains("disabled=\"disabled\"", Tag(page, "OKButton"));
        }
    }
}
