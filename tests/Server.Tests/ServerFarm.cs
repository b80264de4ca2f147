using System;
using System.IO;
using System.Security.Principal;
using System.Web;
using ElriFen.OutlookIntegrationService;
using ElriFen.OutlookIntegrationService.BL;
using ElriFen.OutlookIntegrationService.Model;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;

namespace ElriFen.Tests.Server
{
    /// <summary>
    /// The farm a host builds: central administration, a content web application with a root site collection
    /// (team site with "Shared Documents") and the product's feature installed and activated.
    /// </summary>
    internal class ServerFarm
    {
        public const string Url = "http://127.0.0.1:8080";
        public const string Admin = "WORKGROUP\\admin";
        public const string ServiceAccount = "WORKGROUP\\oi-service";
        public const string ServicePath = "/_layouts/ElriFen.OutlookIntegrationService/OIService.asmx";

        /// <summary>
        /// Mono reads configuration through the request's application while a request context is set: the tests
        /// give their AppDomain the application paths that an ASP.NET host gives it.
        /// </summary>
        static ServerFarm()
        {
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
        }

        public ServerFarm()
        {
            Farm = SPFarm.Create();
            Farm.AddWebApplication("http://127.0.0.1:8081", true).Sites.Add("/", Admin, "admin@example.com");
            Site = Farm.AddWebApplication(Url, false).Sites.Add("/", Admin, "admin@example.com");
            Site.RootWeb.Title = "Team Site";
            Library = Site.RootWeb.Lists[Site.RootWeb.Lists.Add("Shared Documents", string.Empty, SPListTemplateType.DocumentLibrary)];
            Farm.FeatureDefinitions.Add(new SPFeatureDefinition(ProjectGlobal.FeatureId, "ElriFen Outlook Integration Service 2.1.510.0",
                string.Empty, "FEATURES/ElriFen.OutlookIntegrationService", typeof(FeatureReceiver).Assembly.FullName, typeof(FeatureReceiver).FullName));
            Site.Features.Add(ProjectGlobal.FeatureId);
            SignIn(Admin, Url + ServicePath);
        }

        public SPFarm Farm { get; private set; }

        public SPSite Site { get; private set; }

        public SPList Library { get; private set; }

        /// <summary>A request to the URL by the user, as the host's Basic sign-in makes it.</summary>
        public static void SignIn(string user, string url)
        {
            HttpContext.Current = new HttpContext(new HttpRequest(string.Empty, url, string.Empty), new HttpResponse(new StringWriter()));
            HttpContext.Current.User = new GenericPrincipal(new GenericIdentity(user, "Basic"), new string[0]);
        }

        /// <summary>Configures the client storage on the root site collection, as DataManagementForm submits it.</summary>
        public string ConfigureStorage()
        {
            ClientStorageConfiguration config = new ClientStorageConfiguration();
            config.SiteCollectionId = Site.ID;
            config.Username = ServiceAccount;
            config.Password = "secret";
            string message;
            Assert(ConfigrationLogic.SubmitConfigData(config, ConfigrationLogic.GetConfigData(), out message), message);
            return message;
        }

        public SPList StorageList
        {
            get { return Site.RootWeb.Lists[ConfigrationLogic.GetConfigData().ListId]; }
        }

        private static void Assert(bool condition, string message)
        {
            if (!condition)
            {
                throw new InvalidOperationException(message);
            }
        }
    }
}
