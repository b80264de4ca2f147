/*
 * Tests OIServiceWrapper against an OIService endpoint whose client storage is not configured.
 * Each call is checked for the answer it gives in that state: a farm id that matches the host's
 * own, an empty storage list id, status strings, or a SoapException. The class fixture gives this
 * class its own HostFixture instead of the shared "Host" collection. A wrapper without credentials
 * shows that the endpoint demands authentication.
 */
using System;
using System.Net;
using System.Web.Services.Protocols;
using ElriFen.WS.Wrapper;
using Xunit;

namespace ElriFen.Tests.Host
{
    /// <summary>
    /// OIServiceWrapper against 004's OIService.asmx on a host of its own, whose client storage is not configured
    /// (the licence stand-in refuses every licence).
    /// </summary>
    public class OIServiceWrapperTests : IClassFixture<HostFixture>
    {
        /// <summary>
        /// Client description sent to GetClientStatus, Unregister and Register; the same XML serves
        /// every call.
        /// </summary>
        private const string Client = "<ClientInfo><ComputerName>pc1</ComputerName><ClientCode>c0de</ClientCode><ClientStatus>Initial</ClientStatus></ClientInfo>";

        private readonly HostFixture host;
        private readonly OIServiceWrapper service;

        public OIServiceWrapperTests(HostFixture host)
        {
            this.host = host;
            service = new OIServiceWrapper(host.Admin, host.Url);
        }

        [Fact]
        public void TheFarmIdIsTheHostsFarm()
        {
            string farmId = service.GetFarmId();
            // Both ids are parsed as Guid, so braces and letter case in either string do not
            // affect the comparison.
            Assert.Equal(new Guid(host.Soap(host.Url, "Webs", "GetWeb", "<webUrl>.</webUrl>").GetAttribute("FarmId")), new Guid(farmId));
        }

        [Fact]
        public void WithoutStorageThereIsNoStorageListAndNoClientStatus()
        {
            // The missing configuration surfaces in three ways: an empty string, a SoapException
            // carrying the message, and a status string.
            Assert.Equal(string.Empty, service.GetDataStorageListId());
            Assert.Contains("No Server Configuration.", Assert.Throws<SoapException>(() => service.GetClientStatus(Client)).Message);
            Assert.Equal("NoDataListConfig", service.Unregister(Client));
        }

        [Fact]
        public void RegisteringIsRefusedWithoutLicence()
        {
            Assert.Equal("LicenseInvalid", service.Register(Client));
        }

        [Fact]
        public void AnAnonymousCallIsChallenged()
        {
            // With null credentials no Authorization is sent, so the request fails with 401; the
            // cast reads the status from the exception's response.
            WebException challenged = Assert.Throws<WebException>(() => new OIServiceWrapper(null, host.Url).GetFarmId());
            Assert.Equal(HttpStatusCode.Unauthorized, ((HttpWebResponse)challenged.Response).StatusCode);
        }
    }
}
