/*
 * Checks the connection test against the test host. SaveConnection stores a connection with the
 * host's administrator account and clears its farm id and version. The test then signs in, detects
 * the version and compares the fetched farm id with the one the host's Webs GetWeb SOAP call
 * reports.
 */
using System;
using ElriFen.OutlookIntegration.BL;
using ElriFen.OutlookIntegration.Model;
using ElriFen.Tests.Host;
using Xunit;

namespace ElriFen.OutlookIntegration.Tests
{
    /// <summary>The connection form's Test against the SharePoint stand-in, as its worker runs it.</summary>
    [Collection("AddIn")]
    public class ConnectionTests : IClassFixture<HostFixture>
    {
        private readonly HostFixture host;

        public ConnectionTests(HostFixture host)
        {
            this.host = host;
        }

        /// <summary>Saves a connection to the host signed in as its administrator, farm and version not yet known.</summary>
        internal static SiteSettings SaveConnection(HostFixture host)
        {
            OutlookIntegrationSettings settings = Settings.Save(host.Url);
            SiteSettings site = settings.SiteConnections[0];
            site.Username = host.Admin.UserName;
            site.Password = host.Admin.Password;
            // Farm id and version are cleared so that whatever runs next has to detect them; the
            // licence tests later check that start-up saved the fetched farm id.
            site.FarmId = null;
            site.Version = SharePointVersion.Unknown;
            // Saved again because Settings.Save wrote the file before these fields changed;
            // ReloadOISettings then makes the add-in read the altered copy.
            new ConfigurationLogic().SaveOrUpdateSettings(settings);
            UI.ClientContext.Current.ReloadOISettings();
            return site;
        }

        [Fact]
        public void ConnectionTestSignsInReadsTheVersionHeaderAndFetchesTheFarmId()
        {
            SiteSettings site = SaveConnection(host);
            LoginLogic login = new LoginLogic();

            Assert.True(login.IsLoginValidAsync(site), login.LastErrorMsg);
            OIUtility.DetectSharePointVersion(site);
            Assert.Equal(SharePointVersion.SharePoint2010, site.Version);
            // Both ids are parsed as Guid, so the comparison ignores their string format.
            Assert.Equal(new Guid(host.Soap(host.Url, "Webs", "GetWeb", "<webUrl>.</webUrl>").GetAttribute("FarmId")), new Guid(new RegistrationLogic().GetFarmId(site)));
        }
    }
}
