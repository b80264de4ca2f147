using System.Net;
using ElriFen.WS.Wrapper.SharePointService;

namespace ElriFen.WS.Wrapper
{
    /// <summary>
    /// Calls the product's own OIService of a web. Every exception of a call, WebException and
    /// SoapException included, reaches the caller unchanged.
    /// </summary>
    public class OIServiceWrapper : WrapperBase
    {
        public override string ServiceName
        {
            get { return OIServiceName; }
        }

        /// <summary>
        /// {web url}/_layouts/ElriFen.OutlookIntegrationService/OIService.asmx
        /// </summary>
        public override string ServiceUrl
        {
            get { return Host.TrimEnd('/') + "/_layouts/ElriFen.OutlookIntegrationService/" + ServiceName + ".asmx"; }
        }

        public OIServiceWrapper(ICredentials credentials, string siteUrl)
            : base(credentials, siteUrl)
        {
        }

        public OIServiceWrapper(string username, string password, string domain, string webUrl)
            : base(username, password, domain, webUrl)
        {
        }

        /// <summary>
        /// Builds a new proxy on each call, carrying this wrapper's Credentials and ServiceUrl. The
        /// caller owns it and must dispose it.
        /// </summary>
        protected OIService GetOIService()
        {
            OIService oiService = new OIService();
            oiService.Credentials = this.Credentials;
            oiService.Url = this.ServiceUrl;
            return oiService;
        }

        /// <summary>
        /// Sends the ClientInfo XML; the answer is the server's encrypted reply.
        /// </summary>
        public string GetClientStatus(string clientInfoXml)
        {
            using (OIService oiService = GetOIService())
            {
                return oiService.GetClientStatus(clientInfoXml);
            }
        }

        /// <summary>
        /// Sends the ClientInfo XML; the answer is the name of the server's error code.
        /// </summary>
        public string Register(string clientInfoXml)
        {
            using (OIService oiService = GetOIService())
            {
                return oiService.RegisterToServer(clientInfoXml);
            }
        }

        /// <summary>
        /// Sends the ClientInfo XML; the answer is the name of the server's error code.
        /// </summary>
        public string Unregister(string clientInfoXml)
        {
            using (OIService oiService = GetOIService())
            {
                return oiService.UnregisterFromServer(clientInfoXml);
            }
        }

        /// <summary>
        /// The id of the farm the web belongs to.
        /// </summary>
        public string GetFarmId()
        {
            using (OIService oiService = GetOIService())
            {
                return oiService.GetCurrentFarmUrl(Host);
            }
        }

        /// <summary>
        /// The id of the list the server keeps its data in; the server answers it only when asked
        /// with an empty site URL and client code.
        /// </summary>
        public string GetDataStorageListId()
        {
            using (OIService oiService = GetOIService())
            {
                return oiService.GetDestinationLists(string.Empty, string.Empty);
            }
        }
    }
}
