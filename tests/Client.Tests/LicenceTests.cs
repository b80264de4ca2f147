/*
 * Exercises the licence status the add-in keeps per farm id in three cases: the start-up check
 * against the test host, whose farm holds no licence; the start-up check against the closed
 * loopback site; and the licence form's check when no client storage is configured. The first test
 * configures client storage by replaying the host's central-administration form post, and clears
 * the stored data afterward so that the other tests in the collection again find no storage.
 * Request sends every call with basic authentication as the host's administrator and does not
 * follow redirects; Attribute reads one HTML-decoded attribute from an input tag.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using ElriFen.OutlookIntegration.BL;
using ElriFen.OutlookIntegration.Model;
using ElriFen.OutlookIntegration.UI;
using ElriFen.Tests.Host;
using Microsoft.Office.Interop.Outlook;
using Xunit;

namespace ElriFen.OutlookIntegration.Tests
{
    /// <summary>Each connection's licence status, asked of the SharePoint stand-in, whose farm has no licence.</summary>
    [Collection("AddIn")]
    public class LicenceTests : IClassFixture<HostFixture>
    {
        private readonly HostFixture host;

        public LicenceTests(HostFixture host)
        {
            this.host = host;
        }

        [Fact]
        public void TheStartupCheckFetchesAndSavesTheFarmIdAndGetsTheConfiguredFarmsStatusForAnUnlicensedClient()
        {
            // Farm id and version are cleared, so the start-up check has to fetch the farm id
            // itself; the assertion on the loaded settings below checks that it was also saved.
            ConnectionTests.SaveConnection(host);
            string storage = host.AdminUrl + "_admin/ElriFen.OutlookIntegrationService/DataManagementForm.aspx";
            ConfigureStorage(storage);
            try
            {
                ThisAddIn addIn = new ThisAddIn();
                addIn.Application = new Application(null);
                addIn.RequestRibbonExtensibility();
                addIn.OnStartup();

                // The expected id comes from the host's Webs GetWeb call and is normalised to
                // Guid's default string form, which the Equal on the saved FarmId string requires.
                string farmId = new Guid(host.Soap(host.Url, "Webs", "GetWeb", "<webUrl>.</webUrl>").GetAttribute("FarmId")).ToString();
                Stopwatch waited = Stopwatch.StartNew();
                // The start-up check finishes asynchronously and the status reads Error until it
                // does, so this polls every 100 ms for up to 30 seconds; the Equal below then
                // reports whatever status is present.
                while (ClientContext.Current.LicenseChecker.GetClientStatus(farmId) == ClientStatus.Error && waited.Elapsed.TotalSeconds < 30)
                {
                    Thread.Sleep(100);
                }
                Assert.Equal(ClientStatus.InvalidLicense, ClientContext.Current.LicenseChecker.GetClientStatus(farmId));
                Assert.Equal(farmId, new ConfigurationLogic().LoadSettings().SiteConnections[0].FarmId);
                SiteSettings site = ClientContext.Current.OISettings.SiteConnections[0];
                // Registering this client is refused with LicenseInvalid, matching the
                // InvalidLicense status.
                Assert.Equal(OIServerErrorCode.LicenseInvalid, new RegistrationLogic().Register(site, ClientContext.Current.ClientInfo));
                addIn.OnShutdown();
            }
            finally
            {
                // Cleared by the page's own postback, with its hidden fields (the form digest among them).
                string page = Request(storage + "?op=clearData", null);
                // Pairs are joined as a list rather than a dictionary, so every hidden input is
                // sent back, duplicate names included.
                Request(storage + "?op=clearData", string.Join("&", Regex.Matches(page, "<input[^>]*type=\"hidden\"[^>]*>").Cast<Match>()
                    .Select(input => HttpUtility.UrlEncode(Attribute(input.Value, "name")) + "=" + HttpUtility.UrlEncode(Attribute(input.Value, "value")))));
            }
        }

        [Fact]
        public void TheStartupCheckOfAServerThatIsNotListeningGivesAnErrorWithTheConnectionFailureTextAndTheAddInRunsOn()
        {
            // Settings.Save gives the connection a fresh random FarmId, and the status is looked
            // up under that id.
            SiteSettings site = Settings.Save(Settings.ClosedSite).SiteConnections[0];
            ThisAddIn addIn = new ThisAddIn();
            addIn.Application = new Application(null);
            addIn.RequestRibbonExtensibility();
            addIn.OnStartup();

            Stopwatch waited = Stopwatch.StartNew();
            // Polls the message rather than the status, because the status reads Error both before
            // and after this check completes.
            while (string.IsNullOrEmpty(ClientContext.Current.LicenseChecker.GetServerMessage(site.FarmId)) && waited.Elapsed.TotalSeconds < 30)
            {
                Thread.Sleep(100);
            }
            Assert.Equal(ClientStatus.Error, ClientContext.Current.LicenseChecker.GetClientStatus(site.FarmId));
            Assert.Equal(LocalizedStrings.GetResourceText01(), ClientContext.Current.LicenseChecker.GetServerMessage(site.FarmId));
            // The failed check neither stopped nor replaced the add-in: the registered add-in is
            // still this one.
            Assert.Same(addIn, OfficeIntegration.GetAddIn());
            addIn.OnShutdown();
        }

        [Fact]
        public void WithoutClientStorageTheStatusIsAnErrorWithTheServersReasonAndNeitherRegisteringNorUnregisteringIsDone()
        {
            ConnectionTests.SaveConnection(host);

            // The licence form's check.
            ClientContext.Current.LicenseChecker.CheckLicenseForAllConnections();

            SiteSettings site = ClientContext.Current.OISettings.SiteConnections[0];
            // Throws unless the check stored a parseable farm id on the connection, since
            // SaveConnection left it null.
            Guid.Parse(site.FarmId);
            Assert.Equal(ClientStatus.Error, ClientContext.Current.LicenseChecker.GetClientStatus(site.FarmId));
            // Relies on no client storage being configured, which the first test's finally block
            // restores after configuring it.
            Assert.Contains("No Server Configuration", ClientContext.Current.LicenseChecker.GetServerMessage(site.FarmId));
            Assert.Matches("^[0-9a-f]{40}$", ClientContext.Current.ClientInfo.ClientCode);
            Assert.Equal(OIServerErrorCode.LicenseInvalid, new RegistrationLogic().Register(site, ClientContext.Current.ClientInfo));
            // Unregistering reports the missing data-list configuration instead of the licence.
            Assert.Equal(OIServerErrorCode.NoDataListConfig, new RegistrationLogic().Unregister(site, ClientContext.Current.ClientInfo));
        }

        /// <summary>Central administration's storage page, as a browser posts it: the host's root site, account svc.</summary>
        private void ConfigureStorage(string storage)
        {
            string form = storage + "?Source=/_admin/ElriFen.OutlookIntegrationService/SettingsMainPage.aspx&SiteId=";
            string page = Request(form, null);
            // Hidden inputs are keyed by name; the visible fields set below are added to or
            // overwrite this map, and a duplicate hidden name would throw here.
            Dictionary<string, string> fields = Regex.Matches(page, "<input[^>]*type=\"hidden\"[^>]*>").Cast<Match>()
                .ToDictionary(input => Attribute(input.Value, "name"), input => Attribute(input.Value, "value"));
            const string Section = "ctl00$PlaceHolderMain$ManagementSection$";
            // The value is taken from the option whose text is the host URL without its trailing
            // slash; if none matches it is empty and the save assertion below fails.
            fields[Section + "SiteInputForm$SiteColSelector$SiteList"] = Regex.Match(page, "<option value=\"([^\"]*)\">" + Regex.Escape(host.Url.TrimEnd('/')) + "<").Groups[1].Value;
            fields[Section + "AccountInputForm$UsernameTextBox"] = "svc";
            fields[Section + "AccountInputForm$PasswordTextBox"] = "pw";
            // Naming the submit button in the posted fields is how ASP.NET knows on postback which
            // button was clicked.
            fields["ctl00$PlaceHolderMain$SubmitButton"] = "OK";
            string answer = Request(form, string.Join("&", fields.Select(field => HttpUtility.UrlEncode(field.Key) + "=" + HttpUtility.UrlEncode(field.Value))));
            Assert.Contains("Successfully saved!", answer);
        }

        private string Request(string url, string form)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            // Redirects are not followed, so a 3xx answer's own body is read instead of the
            // request being repeated elsewhere.
            request.AllowAutoRedirect = false;
            // Set as a header rather than through Credentials, so it goes with the first request
            // without waiting for a challenge.
            request.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(host.Admin.UserName + ":" + host.Admin.Password));
            if (form != null)
            {
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                byte[] body = Encoding.UTF8.GetBytes(form);
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
            }
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }

        private static string Attribute(string tag, string name)
        {
            // Requiring whitespace before the name keeps, for example, name from matching inside
            // data-name.
            return HttpUtility.HtmlDecode(Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"").Groups[1].Value);
        }
    }
}
