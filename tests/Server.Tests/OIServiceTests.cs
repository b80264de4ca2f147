/*
 * Calls the OIService web methods on a ServerFarm built fresh for each test, with a signed-in
 * request under the root site's service URL as current context. Replies that come back encrypted
 * are decrypted with the matching key and deserialized before asserting. Most facts first either
 * configure client storage through ConfigureStorage, which creates the client list with its
 * fields, permissions and event receivers, or mark a library as an allowed destination through
 * AllowDestination, then check what the service answers or refuses. The farm has no valid licence,
 * so licensed calls are expected to be refused with InvalidLicense.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Services.Protocols;
using ElriFen.Common.Encrypt;
using ElriFen.Common.Xml;
using ElriFen.OutlookIntegration.Common.Constants;
using ElriFen.OutlookIntegration.Common.Model;
using ElriFen.OutlookIntegrationService;
using ElriFen.OutlookIntegrationService.BL;
using ElriFen.OutlookIntegrationService.Model;
using Microsoft.SharePoint;
using Xunit;
using ClientStatus = ElriFen.OutlookIntegrationService.Model.ClientStatus;

namespace ElriFen.Tests.Server
{
    /// <summary>The web methods of OIService, called as the host calls them: under a web URL, signed in.</summary>
    public class OIServiceTests
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each fact, so every test gets its own farm
        /// and service.
        /// </summary>
        private readonly ServerFarm farm = new ServerFarm();
        private readonly OIService service = new OIService();

        private static string ClientXml(string clientCode)
        {
            // Serialized ClientInfo is the payload the client methods take; only the client code
            // varies between tests.
            return XmlSerializerT<ClientInfo>.Serialize(new ClientInfo { ComputerName = "PC-1", ClientCode = clientCode });
        }

        private static string FaultType(Action call)
        {
            // Refusals arrive as SoapException, with the error type in the ErrorType attribute of
            // the first child of Detail, so tests compare that string.
            SoapException fault = Assert.Throws<SoapException>(call);
            return fault.Detail.FirstChild.Attributes["ErrorType"].Value;
        }

        /// <summary>Allows the list as an e-mail destination, as PermissionSettingForm saves it.</summary>
        private void AllowDestination(SPList list)
        {
            // The destination settings nest site, web and list; the web entry repeats the parent
            // web's id, title, URL and server-relative URL.
            DestinationWeb web = new DestinationWeb(list.ParentWeb.ID.ToString(), list.ParentWeb.Title, list.ParentWeb.Url, list.ParentWeb.ServerRelativeUrl);
            web.Lists.Add(new DestinationList { ID = list.ID.ToString(), Title = list.Title });
            DestinationSite site = new DestinationSite { ID = farm.Site.ID.ToString(), Webs = new List<DestinationWeb> { web } };
            // The settings go into the root web's property bag as TripleDES-encrypted XML, keyed
            // by the feature id.
            farm.Site.RootWeb.Properties[ProjectGlobal.ElriFenOutlookIntegrationDestinationListSettingsKey] =
                TripleDESEncrypt.Encrypt(XmlSerializerT<DestinationSite>.Serialize(site), ProjectGlobal.FeatureId.ToString());
        }

        [Fact]
        public void GetCurrentFarmUrlGivesTheFarmId()
        {
            // An empty argument still yields the farm id as a string.
            Assert.Equal(farm.Farm.Id.ToString(), service.GetCurrentFarmUrl(string.Empty));
        }

        [Fact]
        public void GetClientStatusOnTheStorageWebReportsTheInvalidLicence()
        {
            farm.ConfigureStorage();

            // Signed in on the storage web, the reply is the encrypted XML of a ClientStatus,
            // decrypted with ServiceKeys.VersionKey.
            string reply = TripleDESEncrypt.Decrypt(service.GetClientStatus(ClientXml("C-1")), ServiceKeys.VersionKey);

            Assert.Equal(ClientStatus.InvalidLicense, XmlSerializerT<ClientStatus>.Deserialize(reply));
        }

        [Fact]
        public void GetClientStatusOnAnotherWebGivesTheStorageWebAndAccount()
        {
            farm.ConfigureStorage();
            farm.Site.RootWeb.Webs.Add("team");
            // Moving the request to a subweb makes the service answer with the storage web's URL
            // and the service account's credentials instead of a status.
            ServerFarm.SignIn(ServerFarm.Admin, ServerFarm.Url + "/team" + ServerFarm.ServicePath);

            string reply = TripleDESEncrypt.Decrypt(service.GetClientStatus(ClientXml("C-1")), ServiceKeys.VersionKey);

            DataStorageInfo storage = XmlSerializerT<DataStorageInfo>.Deserialize(reply);
            Assert.Equal(new[] { ServerFarm.ServiceAccount, "secret", ServerFarm.Url }, new[] { storage.username, storage.password, storage.webUrl });
        }

        [Fact]
        public void RegisterToServerIsRefusedWithoutLicence()
        {
            farm.ConfigureStorage();

            // Without a licence registration returns the string LicenseInvalid and the client list
            // stays empty.
            Assert.Equal("LicenseInvalid", service.RegisterToServer(ClientXml("C-1")));
            Assert.Equal(0, farm.StorageList.ItemCount);
        }

        [Fact]
        public void UnregisterFromServerUnregistersAClientMigratedFromTheFarmStore()
        {
            // The client, marked registered under this farm, is saved to the site's client
            // collection before storage is configured; after unregistering, the storage logic
            // reports it as Unregistered.
            Client legacy = new Client("PC-7", "127.0.0.1", "C-7", DateTime.Now);
            legacy.Licenses.Add(new LicenseStatus { FarmID = farm.Farm.Id.ToString(), Available = true, Registered = true });
            ClientCollection clients = new ClientCollection();
            clients.AddOrUpdate(legacy);
            ProjectGlobal.SaveClientCollection(farm.Site, clients);
            farm.ConfigureStorage();

            Assert.Equal("NoError", service.UnregisterFromServer(ClientXml("C-7")));
            Assert.Equal(ClientStatus.Unregistered, new ClientStorageLogic().GetClient("C-7").ClientStatus);
        }

        [Fact]
        public void GetDestinationListsGivesTheClientListThatSubmittingTheStorageCreated()
        {
            // The first submit returns the form's success message.
            Assert.Equal(DataManagementFormRes.SuccessMessage, farm.ConfigureStorage());

            SPList list = farm.Site.RootWeb.Lists.First(candidate => candidate.Title == ClientListConfig.ListTitle);
            // The list id comes back in the B format, the Guid wrapped in braces.
            Assert.Equal(list.ID.ToString("B"), service.GetDestinationLists(string.Empty, string.Empty));
            // The built-in Title field is renamed to hold the computer name, the client code is a
            // text field and the status a choice of three values.
            Assert.Equal(ClientListConfig.FieldTitle_ComputerName, list.Fields.GetFieldByInternalName("Title").Title);
            Assert.IsType<SPFieldText>(list.Fields.GetField(ClientListConfig.FieldTitle_ClientCode));
            Assert.Equal(3, ((SPFieldChoice)list.Fields.GetField(ClientListConfig.FieldTitle_Status)).Choices.Count);
            // The service account gets both add and edit rights on the list.
            Assert.True(list.DoesUserHavePermissions(farm.Site.RootWeb.EnsureUser(ServerFarm.ServiceAccount), SPBasePermissions.AddListItems | SPBasePermissions.EditListItems));
            // Exactly two receivers, ItemAdding then ItemUpdating, both of the
            // DataListEventReceiver class.
            Assert.Equal("ItemAdding ItemUpdating", string.Join(" ", list.EventReceivers.Select(r => r.Type)));
            Assert.All(list.EventReceivers, r => Assert.Equal(typeof(DataListEventReceiver).FullName, r.Class));
        }

        [Fact]
        public void SubmittingTheStorageAgainKeepsTheListAndOnePairOfReceivers()
        {
            farm.ConfigureStorage();
            Guid listId = ConfigrationLogic.GetConfigData().ListId;

            // A second submit, passed the stored configuration, keeps the same list id and still
            // leaves exactly two receivers.
            farm.ConfigureStorage();

            Assert.Equal(listId, ConfigrationLogic.GetConfigData().ListId);
            Assert.Equal(2, farm.StorageList.EventReceivers.Count());
        }

        [Fact]
        public void SubmittingTheStorageRefusesAnUntaggedListOfTheSameTitle()
        {
            // A list with the client list's title but without the configuration's tag blocks the
            // submit.
            farm.Site.RootWeb.Lists.Add(ClientListConfig.ListTitle, string.Empty, SPListTemplateType.GenericList);
            ClientStorageConfiguration config = new ClientStorageConfiguration { SiteCollectionId = farm.Site.ID, Username = ServerFarm.ServiceAccount };
            string message;

            // Null as current configuration makes this a first submit; it fails with
            // ErrorMessage_ClientListExist formatted with the title and site URL, and no
            // configuration is saved.
            Assert.False(ConfigrationLogic.SubmitConfigData(config, null, out message));
            Assert.Equal(string.Format(DataManagementFormRes.ErrorMessage_ClientListExist, ClientListConfig.ListTitle, farm.Site.Url), message);
            Assert.Null(ConfigrationLogic.GetConfigData());
        }

        [Fact]
        public void TestGivesTheSiteState()
        {
            // An empty ClientInfo is enough; the state carries the farm and site ids, the root
            // site URL and the URL of the other web application.
            OISiteState state = OISiteState.XmlToOISiteState(service.Test("<ClientInfo/>"));

            Assert.Equal(new[] { farm.Farm.Id.ToString(), farm.Site.ID.ToString(), ServerFarm.Url, "http://127.0.0.1:8081" },
                new[] { state.FarmID, state.SiteID, state.SiteUrl, state.FarmUrl });
            // Without a licence the category is Invalid.
            Assert.False(state.LicenseStatus.LicenseValid);
            Assert.Equal(LicenseCategory.Invalid, state.LicenseStatus.Category);
        }

        [Fact]
        public void GetDocumentStatesIsRefusedWithoutLicence()
        {
            // The library is an allowed destination, so the refusal below comes from the licence
            // check alone.
            AllowDestination(farm.Library);
            DocumentCollection collection = new DocumentCollection();
            collection.Documents.Add(new Document { ItemName = "a.msg" });
            string documents = DocumentCollection.ToXml(collection);

            // The folder argument is the library's server-relative URL.
            Assert.Equal("InvalidLicense", FaultType(() => service.GetDocumentStates(documents, "/Shared Documents", "C-1")));
        }

        [Fact]
        public void UploadDocumentIsRefusedWithoutLicenceAndStoresNothing()
        {
            AllowDestination(farm.Library);
            string manifest = MailManifest.ToXml(new MailManifest { ItemName = "a.msg", Subject = "Hello" });

            // The upload is refused before anything is stored, so the library stays empty.
            Assert.Equal("InvalidLicense", FaultType(() => service.UploadDocument(new byte[] { 1, 2 }, "/Shared Documents", manifest, string.Empty, string.Empty, "C-1")));
            Assert.Equal(0, farm.Library.ItemCount);
        }

        [Fact]
        public void GetDestinationFieldsGivesTheLibraryContentTypesAndTheirFillableFields()
        {
            // Three extra fields: a Text and a Note field, which the reply lists, and a Choice
            // field, which it leaves out.
            farm.Library.Fields.Add("Mail Subject", SPFieldType.Text, false);
            farm.Library.Fields.Add("Mail Body", SPFieldType.Note, false);
            farm.Library.Fields.Add("Kind", SPFieldType.Choice, false);
            AllowDestination(farm.Library);

            OIContentTypeCollection types = OIContentTypeCollection.XmlToOIContentTypeCollection(service.GetDestinationFields("/Shared Documents", "C-1"));

            OIContentType document = Assert.Single(types.Fields);
            Assert.Equal("Document", document.Name);
            // Only the Document content type is returned; internal names encode spaces as _x0020_,
            // and among these fields only Title and the Text and Note ones are listed.
            Assert.Equal(new[] { "Title:Text", "Mail_x0020_Subject:Text", "Mail_x0020_Body:Note" }, document.Fields.Fields.Select(f => f.InternalName + ":" + f.Type));
        }

        [Fact]
        public void GetDestinationFieldsRefusesAMissingFolderAndAListThatIsNotADestination()
        {
            // A folder that does not exist gives InvalidDestination; an existing library not
            // allowed through AllowDestination gives DestinationDeactivated.
            Assert.Equal("InvalidDestination", FaultType(() => service.GetDestinationFields("/Missing Library", "C-1")));
            Assert.Equal("DestinationDeactivated", FaultType(() => service.GetDestinationFields("/Shared Documents", "C-1")));
        }

        [Fact]
        public void GetSiteCollectionGivesTheContentSiteCollections()
        {
            // A second site collection in the same content web application.
            SPSite projects = farm.Site.WebApplication.Sites.Add("/sites/projects", ServerFarm.Admin, string.Empty);

            // The reply is encrypted with the feature id and lists each content site collection's
            // id and URL, root first; the site of the other web application is not among them.
            string reply = TripleDESEncrypt.Decrypt(service.GetSiteCollection(ServerFarm.Url + "/"), ProjectGlobal.FeatureId.ToString());

            List<DestinationSite> sites = XmlSerializerT<List<DestinationSite>>.Deserialize(reply);
            Assert.Equal(new[] { farm.Site.ID + " " + ServerFarm.Url, projects.ID + " " + ServerFarm.Url + "/sites/projects" }, sites.Select(s => s.ID + " " + s.Url));
        }

        [Fact]
        public void GetCurrentSiteCollectionAnswersOnlyAMemberOfTheSite()
        {
            // The answer is the site id and URL joined by a dollar sign.
            Assert.Equal(farm.Site.ID + "$" + ServerFarm.Url, service.GetCurrentSiteCollection(string.Empty));

            // A user who is not a member of the site gets a message string rather than a fault.
            ServerFarm.SignIn("WORKGROUP\\visitor", ServerFarm.Url + ServerFarm.ServicePath);
            Assert.Equal("Does not exist current user.", service.GetCurrentSiteCollection(string.Empty));
        }

        [Fact]
        public void TheClientListReceiverCancelsARegisteredAdd()
        {
            farm.ConfigureStorage();
            ClientStorageConfiguration config = ConfigrationLogic.GetConfigData();
            SPListItem item = farm.StorageList.Items.Add();
            // Adding an item marked Registered runs the ItemAdding receiver, which cancels it for
            // lack of a licence; Update throws SPException with the receiver's licence message and
            // the list stays empty.
            item[config.ClientCodeInternalName] = "C-9";
            item[config.StatusInternalName] = ClientListConfig.StatusChoice_Registered;

            SPException refused = Assert.Throws<SPException>(() => item.Update());

            Assert.Equal(DataListEventReceiverRes.ErrorMessage_LicenseInvalid, refused.Message);
            Assert.Equal(0, farm.StorageList.ItemCount);
        }

        [Fact]
        public void ActivatingTheFeatureReplacesOnlyTheGalleryTemplateOfTheSameName()
        {
            // A temporary feature folder holds ListTemplate/OIEmailLibraryTemplate.stp whose first
            // byte is 1.
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(root, "ListTemplate"));
            File.WriteAllBytes(Path.Combine(root, "ListTemplate", "OIEmailLibraryTemplate.stp"), new byte[] { 1 });
            SPDocumentLibrary gallery = (SPDocumentLibrary)farm.Site.GetCatalog(SPListTemplateType.ListTemplateCatalog);
            // The gallery already holds a file of the same name with byte 3 and another whose name
            // only contains it, with byte 2.
            gallery.RootFolder.Files.Add("Old OIEmailLibraryTemplate.stp", new byte[] { 2 }, true);
            gallery.RootFolder.Files.Add("OIEmailLibraryTemplate.stp", new byte[] { 3 }, true);
            Guid featureId = Guid.NewGuid();
            // A second feature definition points at the temporary folder and uses FeatureReceiver,
            // so activating it runs the receiver against those files.
            farm.Farm.FeatureDefinitions.Add(new SPFeatureDefinition(featureId, "Templates", string.Empty, root,
                typeof(FeatureReceiver).Assembly.FullName, typeof(FeatureReceiver).FullName));
            try
            {
                farm.Site.Features.Add(featureId);
            }
            finally
            {
                // The folder is deleted even when activation throws.
                Directory.Delete(root, true);
            }

            // Sorted ordinally, the same-named file now has byte 1 while the other keeps byte 2:
            // only the exact name match was replaced.
            Assert.Equal(new[] { "OIEmailLibraryTemplate.stp:1", "Old OIEmailLibraryTemplate.stp:2" },
                gallery.RootFolder.Files.Select(file => file.Name + ":" + file.OpenBinary()[0]).OrderBy(name => name, StringComparer.Ordinal));
        }
    }
}
