/*
 * Serves a SOAP interface through which a desktop mail client registers with a SharePoint site,
 * learns its license and destination state, reads field definitions and uploads mail items with
 * metadata. Every web method starts with EnsureUserIsAuthenticated, and the state and upload
 * methods then run ValidateCurrentAccess, whose ordered checks raise SOAP faults built by
 * ThrowSoapException. Reads and permission tests run inside system-account or elevated delegates
 * that set captured local flags; the web method inspects those flags after the delegate returns.
 * Payloads exchanged with the client are XML-serialized and often encrypted with a triple-DES
 * helper keyed by the feature ID string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;
using Microsoft.SharePoint.Utilities;
using Microsoft.SharePoint.WebControls;
using Microsoft.SharePoint.Workflow;
using ElriFen.SharePoint;
using ElriFen.Common;
using ElriFen.License;
using ElriFen.Common.Xml;
using ElriFen.Common.Encrypt;
using ElriFen.OutlookIntegrationService.Model;
using ElriFen.OutlookIntegrationService.BL;
using System.IO;
using System.Net;
using System.Drawing.Imaging;
using System.Security.Principal;
using System.Web.Hosting;
using System.Xml;
using System.Security.Cryptography.X509Certificates;
using OI = ElriFen.OutlookIntegration.Common.Model;
using SPUtility = Microsoft.SharePoint.Utilities.SPUtility;
using ElriFen.Common.Logging;

namespace ElriFen.OutlookIntegrationService
{
    /// <summary>
    /// The class attributes publish the web methods as a WS-I Basic Profile SOAP service. Every
    /// method reads the site, web and user from the current SharePoint request context, so each one
    /// depends on a request made within a SharePoint site.
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class OIService : System.Web.Services.WebService
    {
        /// <summary>
        /// Resolves the web for the current HTTP request and hands it to
        /// SPUtility.EnsureAuthentication, which challenges an anonymous caller. Every web method
        /// calls this first, so none of the elevated work below starts for an unauthenticated
        /// request.
        /// </summary>
        private void EnsureUserIsAuthenticated()
        {
            SPWeb web = SPContext.GetContext(HttpContext.Current).Web;

            //Verify user authentication
            SPUtility.EnsureAuthentication(web);
        }

        /// <summary>
        /// Gets current farm's ID.
        /// </summary>
        /// <param name="siteUrl">The URL of the site where the farm is located.</param>
        /// <returns> the Current Farm ID</returns>
        [WebMethod]
        public string GetCurrentFarmUrl(string siteUrl)
        {
            EnsureUserIsAuthenticated();
            string farmID = string.Empty;
            try
            {
                // The farm lookup runs through SecurityUtility's elevated wrapper. If anything
                // throws, the exception is swallowed and the caller receives an empty string
                // instead of a fault, so an empty reply is the only failure signal.
                SecurityUtility.RunWithElevatedPrivileges(delegate()
                {
                    farmID = SPFarm.Local.Id.ToString();
                });

            }
            catch (Exception)
            {

            }

            return farmID;
        }

        /// <summary>
        /// Gets client's license status.
        /// </summary>
        /// <param name="clientInfo">The info encryped about the client computer.</param>
        /// <returns> the client's license status.</returns>
        [WebMethod]
        public string GetClientStatus(string clientInfo)
        {
            EnsureUserIsAuthenticated();

            // The client posts its ClientInfo as serialized XML. A null result leads to the
            // ArgumentNullException in the final else branch; a non-null one ends either in an
            // encrypted reply or in an exception.
            ClientInfo client = XmlSerializerT<ClientInfo>.Deserialize(clientInfo);

            if (client != null)
            {
                // This is a placeholder value; every branch of the license check below replaces it
                // before serialization.
                ClientStatus cs = ClientStatus.Initial;

                RegistrationLogic rl = new RegistrationLogic();

                // The storage configuration records which web holds the client data. Without it
                // neither branch can answer, so a dedicated exception type reaches the client.
                ClientStorageConfiguration storageConfig = ConfigrationLogic.GetConfigData();
                if (storageConfig == null)
                {
                    //no configuration, some error occurs.
                    throw new OINoServerConfigException("No Server Configuration.");
                }

                // Comparing the request's web ID with the configured WebId selects the branch.
                // Only the configured web updates the client record and evaluates license and
                // registration.
                if (SPContext.Current.Web.ID.Equals(storageConfig.WebId))
                {//when sending query in currently deployed SharePoint Site, should also consider trial.、
                    // The computer name stored for this client is refreshed first.
                    // UpdateComputerName swallows its failures, except a missing configuration, so
                    // they never change the status returned.
                    UpdateComputerName(client);
                    LicenseUtilityEx luex = ProjectGlobal.GetLicenseUtilityEx(SPContext.Current.Site);
                    bool licValid = luex.LicenseValid;
                    // An invalid license gives TrialExpired when the trial period has run out and
                    // InvalidLicense otherwise. The client's own registration record is not read
                    // in either case.
                    if (!licValid)
                    {
                        if (luex.TrialExpire)
                        {
                            cs = ClientStatus.TrialExpired;
                        }
                        else
                        {
                            cs = ClientStatus.InvalidLicense;
                        }
                    }
                    else
                    {
                        // Under a valid trial license the client is auto-registered, and a
                        // resulting Registered status is reported as Trial. Any other status
                        // returned by RegistrationLogic passes through unchanged.
                        if (luex.TrialLicense)
                        {
                            CheckAndAutoRegisterClient(client);

                            cs = rl.GetClientStatus(client.ClientCode);

                            if (cs == ClientStatus.Registered)
                            {
                                cs = ClientStatus.Trial;
                            }
                        }
                        else
                        {
                            // Under a valid full license the stored registration status is
                            // returned as it is.
                            cs = rl.GetClientStatus(client.ClientCode);
                        }
                    }

                    // The enum is XML-serialized and then encrypted with OISUtility, so the client
                    // must decrypt and then deserialize, in that order, to read it.
                    string clientStatus = XmlSerializerT<ClientStatus>.Serialize(cs);

                    return OISUtility.EncryptData(clientStatus);
                }
                else
                {//when sending query in deployed Farm Outlook Integration Service Site, only return Server Configuration.
                    // Other webs reply with the encrypted storage data only; no license check and
                    // no client update happens on this path.
                    DataStorageInfo configObject = rl.GetStorageData();
                    return OISUtility.EncryptData(XmlSerializerT<DataStorageInfo>.Serialize(configObject));
                }
            }
            else
            {
                // The single string argument of ArgumentNullException is its parameter name, so
                // this text reaches the client as the name rather than as the message.
                throw new ArgumentNullException("Cannot read data from client.");
            }
        }

        /// <summary>
        /// Calls RegistrationLogic.CheckAndAutoRegisterClient under SPSecurity elevation. A missing
        /// server configuration is rethrown so that GetClientStatus passes it to the client. Every
        /// other exception is swallowed, and the status read afterwards reflects whatever the
        /// registration attempt left behind.
        /// </summary>
        private void CheckAndAutoRegisterClient(ClientInfo client)
        {
            RegistrationLogic register = new RegistrationLogic();

            try
            {
                SPSecurity.RunWithElevatedPrivileges(delegate()
                {
                    register.CheckAndAutoRegisterClient(client);
                });
            }
            catch (OINoServerConfigException onsce)
            {
                //throw it to client side
                throw onsce;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Uses the same error handling as CheckAndAutoRegisterClient: the ClientStorageLogic
        /// update runs elevated, a missing configuration is rethrown, and any other failure is
        /// ignored.
        /// </summary>
        private void UpdateComputerName(ClientInfo client)
        {
            ClientStorageLogic clientLogic = new ClientStorageLogic();

            try
            {
                SPSecurity.RunWithElevatedPrivileges(delegate()
                {
                    clientLogic.UpdateComputerName(client);
                });
            }
            catch (OINoServerConfigException onsce)
            {
                //throw it to client side
                throw onsce;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Registers the client.
        /// </summary>
        /// <param name="clientInfo">The info encryped about the client computer.</param>
        /// <returns> the Outlook Integration error code.</returns>
        [WebMethod]
        public string RegisterToServer(string clientInfo)
        {
            EnsureUserIsAuthenticated();
            string result = string.Empty;
            // The payload format is the same as in GetClientStatus, but the reply here is a plain
            // error-code name, not encrypted XML.
            ClientInfo client = XmlSerializerT<ClientInfo>.Deserialize(clientInfo);

            if (client != null)
            {
                RegistrationLogic register = new RegistrationLogic();
                // CheckRegisterStatus decides whether the site can take another registered client.
                // NoError goes on to register the client, and ExceedLicenseNumber stores it as
                // unregistered. Any other code is returned unchanged without touching storage.
                OIServerErrorCode errorCode = register.CheckRegisterStatus(SPContext.Current.Site, ClientListConfig.StatusChoice_Registered);
                if (errorCode == OIServerErrorCode.NoError)
                {
                    try
                    {
                        bool registerOK = true;
                        // registerOK is assigned inside the elevated delegate and read after the
                        // delegate returns. An exception from Register goes to the catch blocks
                        // instead.
                        SPSecurity.RunWithElevatedPrivileges(delegate()
                        {
                            registerOK = register.Register(client);
                        });

                        if (registerOK)
                        {
                            LicenseUtilityEx luex = ProjectGlobal.GetLicenseUtilityEx(SPContext.Current.Site);
                            // A successful registration under a trial license is reported as Trial
                            // rather than NoError. This matches GetClientStatus, which reports
                            // Trial for registered clients.
                            if (luex.TrialLicense)
                            {
                                errorCode = OIServerErrorCode.Trial;
                            }
                        }
                        else
                        {
                            errorCode = OIServerErrorCode.RegisterFailed;
                        }
                    }
                    catch (OINoServerConfigException)
                    {
                        // A missing data list configuration and any other exception both become
                        // error codes, so this branch always answers with a code instead of a
                        // fault.
                        errorCode = OIServerErrorCode.NoDataListConfig;
                    }
                    catch (Exception)
                    {
                        errorCode = OIServerErrorCode.UnknownError;
                    }
                }
                else if (errorCode == OIServerErrorCode.ExceedLicenseNumber)
                {
                    try
                    {
                        // When the license count is exceeded the client is still stored, with
                        // status Unregistered. Any error while storing is ignored, and the reply
                        // remains ExceedLicenseNumber.
                        client.ClientStatus = ClientStatus.Unregistered;

                        ClientStorageLogic storageLogic = new ClientStorageLogic();

                        SPSecurity.RunWithElevatedPrivileges(delegate()
                        {
                            storageLogic.AddClient(client);
                        });
                    }
                    catch (Exception)
                    {
                    }
                }

                // The reply is the enum member name, e.g. "NoError", "Trial", "RegisterFailed" or
                // "ExceedLicenseNumber".
                result = errorCode.ToString();
            }
            else
            {
                throw new ArgumentNullException("Cannot read data from client.");
            }

            return result;
        }

        /// <summary>
        /// Uregisters the client.
        /// </summary>
        /// <param name="clientInfo">The info encryped about the client computer.</param>
        /// <returns> the Outlook Integration error code.</returns>
        [WebMethod]
        public string UnregisterFromServer(string clientInfo)
        {
            EnsureUserIsAuthenticated();

            string result = string.Empty;

            ClientInfo client = XmlSerializerT<ClientInfo>.Deserialize(clientInfo);
            // Starts as NoError; only a false return from Unregister or an exception changes it,
            // so a null payload is the one case that faults.
            OIServerErrorCode errorCode = OIServerErrorCode.NoError;
            if (client != null)
            {
                RegistrationLogic register = new RegistrationLogic();
                bool unregisterOK = false;
                try
                {
                    // Unregister runs elevated, and its result is read after the delegate returns.
                    // Exceptions are mapped to NoDataListConfig or UnknownError below.
                    SPSecurity.RunWithElevatedPrivileges(delegate()
                    {
                        unregisterOK = register.Unregister(client);
                    });

                    if (!unregisterOK)
                    {
                        errorCode = OIServerErrorCode.UnregisterFailed;
                    }
                }
                catch (OINoServerConfigException)
                {
                    errorCode = OIServerErrorCode.NoDataListConfig;
                }
                catch (Exception)
                {
                    errorCode = OIServerErrorCode.UnknownError;
                }
            }
            else
            {
                throw new ArgumentNullException("Cannot read data from client.");
            }

            result = errorCode.ToString();

            return result;
        }

        /// <summary>
        /// Gets destination list item's identity for the Outlook Integration Service Client.
        /// </summary>
        /// <param name="siteUrl">The URL of the site where the site content list is located.</param>
        /// <param name="clientCode">The auto-generated ID for the client.</param>
        /// <returns> the client's destination list item's identity.</returns>
        [WebMethod]
        public string GetDestinationLists(string siteUrl, string clientCode)
        {
            EnsureUserIsAuthenticated();

            // Only the offline form is served: both arguments must be null or empty. A call that
            // supplies either one ends in ArgumentException.
            if (string.IsNullOrEmpty(siteUrl) && string.IsNullOrEmpty(clientCode))
            {
                //Offline mode, no need to validate credentials.
                string listId = string.Empty;
                // The configuration is read elevated. When none exists the reply is an empty
                // string rather than an error.
                SPSecurity.RunWithElevatedPrivileges(delegate()
                {
                    ClientStorageConfiguration storageConfig = ConfigrationLogic.GetConfigData();
                    if (storageConfig != null)
                    {
                        // Format "B" writes the GUID in braces, as 32 hex digits grouped
                        // 8-4-4-4-12, so the client receives the storage list ID in that form.
                        listId = storageConfig.ListId.ToString("B");
                    }

                });

                return listId;
            }
            else
            {
                throw new ArgumentException("Cannot read data from client.");
            }
        }

        /// <summary>
        /// Test the selected site is avaiavle for Outlook Integration Serveice.
        /// </summary>
        /// <param name="clientInfo">The info encryped about the client computer.</param>
        /// <returns> the status of selected site.</returns>
        [WebMethod]
        public string Test(string clientInfo)
        {
            EnsureUserIsAuthenticated();

            // Test checks only the user and the feature. License and client registration are not
            // enforced here; the license state is returned inside the site state instead.
            if (SPContext.Current.Web.CurrentUser == null)
            {
                ThrowSoapException(OI.OIWebMethod.Test, OI.SoapExceptionErrorType.UserNotFound);
            }
            else if (!IsFeatureActivated(SPContext.Current.Site))
            {
                ThrowSoapException(OI.OIWebMethod.Test, OI.SoapExceptionErrorType.FeatureDeactivated);
            }

            // A payload that decrypts and deserializes as CredentialsConfiguration marks a
            // credentials test. Only then are the supplied domain credentials verified; any other
            // payload goes straight to the site state.
            bool isTestOnly = IsTestOnly(clientInfo);
            if (isTestOnly)
            {
                bool isDomainValid = CheckDomainValid(clientInfo);
                if (!isDomainValid)
                {
                    // This plain marker string replaces the site-state XML, so the client has to
                    // check for it before parsing.
                    return "INVALIDDOMAIN";
                }
            }

            LicenseUtilityEx li = null;
            // Only the site state is serialized; Test does not use the license object returned
            // through the out parameter.
            OI.OISiteState rs = GetTestResult(out li);

            return OI.OISiteState.ToXml(rs);
        }

        /// <summary>
        /// Returns true whenever clientInfo decrypts with the feature-ID key and deserializes
        /// without throwing. Any exception, such as one from a wrong key or malformed XML, gives
        /// false. CheckDomainValid repeats the same decryption to read the values.
        /// </summary>
        private bool IsTestOnly(string clientInfo)
        {
            bool result = false;
            try
            {
                OI.CredentialsConfiguration cc =
                    XmlSerializerT<OI.CredentialsConfiguration>.Deserialize(TripleDESEncrypt.Decrypt(clientInfo, ProjectGlobal.FeatureId.ToString()));
                result = true;
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Verifies the credentials carried in a test payload. A domain equal to this server's
        /// machine name is checked by finding the user on the local machine. Other explicit
        /// credentials are checked by binding to the domain through Active Directory, and
        /// UseDefault skips that bind. Any exception turns into false.
        /// </summary>
        private bool CheckDomainValid(string clientInfo)
        {
            bool result = true;

            string domain = string.Empty, username = string.Empty, password = string.Empty;
            bool isDefault = false;
            bool isLocalMachine = false;
            try
            {
                OI.CredentialsConfiguration cc = XmlSerializerT<OI.CredentialsConfiguration>.Deserialize(TripleDESEncrypt.Decrypt(clientInfo, ProjectGlobal.FeatureId.ToString()));

                domain = cc.Domain;
                username = cc.Username;
                password = cc.Password;
                isDefault = cc.UseDefault;

                // The comparison is ordinal and case-insensitive, so a domain of "web01" sent to a
                // server named WEB01 is treated as a local account.
                if (string.Equals(domain, Environment.MachineName, StringComparison.OrdinalIgnoreCase))
                {
                    // The local lookup only finds the account by name. When the account is missing
                    // the method returns false at once, even if UseDefault is set.
                    System.DirectoryServices.DirectoryEntry entry = GetComputerEntry(domain, username);
                    if (entry != null)
                    {
                        isLocalMachine = true;
                    }
                    else
                    {
                        result = false;
                        return result;
                    }
                }
            }
            catch (Exception)
            {
                result = false;
                return result;
            }

            // The domain bind runs only for explicit, non-local credentials. Domain.GetDomain
            // throws when the domain cannot be reached or the credentials are refused, and that is
            // reported as invalid. Only the success of the call matters.
            if (!isDefault &&
                !isLocalMachine)
            {
                try
                {
                    System.DirectoryServices.ActiveDirectory.DirectoryContext directoryContext = new System.DirectoryServices.ActiveDirectory.DirectoryContext(System.DirectoryServices.ActiveDirectory.DirectoryContextType.Domain,
                        domain, username, password);

                    System.DirectoryServices.ActiveDirectory.Domain domainObject = System.DirectoryServices.ActiveDirectory.Domain.GetDomain(directoryContext);
                }
                catch (Exception)
                {
                    result = false;
                    return result;
                }
            }

            return result;
        }

        /// <summary>
        /// Finds a user under the machine's WinNT directory entry. It returns null when the
        /// computer cannot be bound or when Children.Find throws for an unknown user. The computer
        /// entry is disposed on return, while the returned user entry belongs to the caller.
        /// </summary>
        private System.DirectoryServices.DirectoryEntry GetComputerEntry(string computerName, string username)
        {
            System.DirectoryServices.DirectoryEntry userEntry = null;
            using (System.DirectoryServices.DirectoryEntry entry = GetComputerEntry(computerName))
            {
                if (entry != null)
                {
                    try
                    {
                        userEntry = entry.Children.Find(username, "User");
                    }
                    catch
                    {
                        userEntry = null;
                    }
                }
            }
            return userEntry;
        }

        private System.DirectoryServices.DirectoryEntry GetComputerEntry(string computerName)
        {
            string path = string.Format("WinNT://{0},Computer", computerName);
            System.DirectoryServices.DirectoryEntry entry = null;
            try
            {
                entry = new System.DirectoryServices.DirectoryEntry(path);
                object obj = entry.NativeObject;
            }
            catch
            {
                return null;
            }
            return entry;
        }

        /// <summary>
        /// Gets each document state
        /// </summary>
        /// <param name="documentCollectionXml">The XML of document collection.</param>
        /// <param name="serverRelativeUrl">Destination folder server relative URL.</param>
        /// <param name="clientCode">The auto-generated ID for the client.</param>
        /// <returns>XML of document state collection</returns>
        [WebMethod]
        public string GetDocumentStates(string documentCollectionXml, string serverRelativeUrl, string clientCode)
        {
            EnsureUserIsAuthenticated();

            // Runs the full access check in order: license, client record, client activation,
            // current user and feature. Each failure raises a separate SOAP fault.
            ValidateCurrentAccess(OI.OIWebMethod.GetDocumentStates, clientCode);

            OI.DocumentStateCollection stateCollection = new OI.DocumentStateCollection();

            // These flags are written inside the system-account delegate and read after it
            // returns. hasPermission starts true, so it only fails when a permission check
            // actually runs and denies.
            bool hasPermission = true;
            bool isValidDestination = false;
            bool isDestinationAvailable = false;

            // The web ID and current user are captured before elevation. Inside the delegate the
            // site is opened as the system account, and the permission checks use this captured
            // user.
            Guid webID = SPContext.Current.Web.ID;
            SPUser currentUser = SPContext.Current.Web.CurrentUser;
            SecurityUtility.RunWithSystemAccountPrivileges(SPContext.Current.Site, delegate(SPSite delegateSite)
            {
                using (SPWeb web = delegateSite.OpenWeb(webID))
                {
                    SPFolder folder = web.GetFolder(serverRelativeUrl);
                    // A folder URL that does not resolve leaves isValidDestination false, which
                    // produces the InvalidDestination fault after the delegate.
                    if (folder.Exists)
                    {
                        isValidDestination = true;

                        SPList list = web.GetList(serverRelativeUrl);
                        // The list must also appear among the destinations stored in the root
                        // web's settings; otherwise the DestinationDeactivated fault follows.
                        if (list != null && IsDestinationAvailable(delegateSite, list.ParentWeb.ID, list.ID))
                        {
                            isDestinationAvailable = true;

                            // A subfolder is checked through its list item. The list's root folder
                            // has no item, so the list itself is checked instead.
                            if (folder.Item != null)
                            {
                                hasPermission = DoesUserHavePermissions(currentUser, folder.Item);
                            }
                            else
                            {
                                hasPermission = DoesUserHavePermissions(currentUser, list);
                            }

                            if (hasPermission)
                            {
                                // A null collection leaves stateCollection empty, so the reply is
                                // an empty state collection rather than a fault.
                                OI.DocumentCollection docCollection = OI.DocumentCollection.XmlToDocumentCollection(documentCollectionXml);
                                if (docCollection != null)
                                {
                                    OI.DocumentState state;
                                    // Libraries match documents against files in the folder and
                                    // report check-out locks. Other lists match against items and
                                    // never report locks, hence CanBeLocked false.
                                    if (list.BaseTemplate == SPListTemplateType.DocumentLibrary || list.BaseTemplate == SPListTemplateType.PictureLibrary)
                                    {
                                        foreach (OI.Document doc in docCollection.Documents)
                                        {
                                            state = new OI.DocumentState();

                                            state.CanBeLocked = true;

                                            // The folder's files are scanned again for every
                                            // requested document.
                                            SPFileCollection files = folder.Files;
                                            // Without a message ID the document is matched by file
                                            // name through OIEquals. With one, each file's stored
                                            // encrypted ID is decrypted and compared.
                                            if (string.IsNullOrEmpty(doc.MessageID))
                                            {
                                                foreach (SPFile file in files)
                                                {
                                                    SPListItem tmpItem = file.Item;
                                                    if (!OI.OIUtility.OIEquals(tmpItem.Name, doc.ItemName))
                                                    {
                                                        // Exists is overwritten on each non-matching file,
                                                        // so it ends false only when no file matches. The
                                                        // first match sets it true and breaks the loop.
                                                        state.Exists = false;
                                                    }
                                                    else
                                                    {
                                                        //check if item is exist
                                                        state.Exists = true;

                                                        //check out item?
                                                        state.HasPermission = tmpItem.DoesUserHavePermissions(currentUser, SPBasePermissions.EditListItems);

                                                        // A file counts as locked when anyone has it checked
                                                        // out, including the caller.
                                                        state.Locked = (file.CheckedOutBy != null);

                                                        // ItemID is filled only when the caller may edit and
                                                        // the file is not checked out. Otherwise the state
                                                        // reports Exists without an ItemID.
                                                        if (!state.HasPermission || state.Locked)
                                                        {
                                                            break;
                                                        }
                                                        else
                                                        {
                                                            state.ItemID = tmpItem.ID;
                                                        }

                                                        break;
                                                    }

                                                }
                                            }
                                            else
                                            {
                                                foreach (SPFile file in files)
                                                {
                                                    SPListItem tmpItem = file.Item;
                                                    // UpdateMetadata stores the message ID in the item's
                                                    // property bag, encrypted with the same feature-ID
                                                    // key, so it is decrypted here before comparison.
                                                    // Items without the property never match.
                                                    object tmpMessageID = tmpItem.Properties[ProjectGlobal.ElriFenOutlookIntegrationMailItemMessageIDKey];
                                                    if (tmpMessageID != null &&
                                                        OI.OIUtility.OIEquals(doc.MessageID, TripleDESEncrypt.Decrypt(tmpMessageID.ToString(), ProjectGlobal.FeatureId.ToString())))
                                                    {
                                                        //check if item is exist
                                                        state.Exists = true;

                                                        //check out item?
                                                        state.HasPermission = tmpItem.DoesUserHavePermissions(currentUser, SPBasePermissions.EditListItems);

                                                        state.Locked = (file.CheckedOutBy != null);

                                                        if (!state.HasPermission || state.Locked)
                                                        {
                                                            break;
                                                        }
                                                        else
                                                        {
                                                            state.ItemID = tmpItem.ID;
                                                        }

                                                        break;
                                                    }
                                                    else
                                                    {
                                                        // A later mismatch overwrites the earlier false, and
                                                        // the loop stops at the first match.
                                                        state.Exists = false;
                                                    }
                                                }
                                            }


                                            // Exactly one state is added per requested document,
                                            // keeping the request order.
                                            stateCollection.Add(state);
                                        }
                                    }
                                    else
                                    {
                                        foreach (OI.Document doc in docCollection.Documents)
                                        {
                                            state = new OI.DocumentState();

                                            state.CanBeLocked = false;

                                            // This unfiltered query is rebuilt and run for every
                                            // requested document. It loads only ID, Title and
                                            // PermMask.
                                            SPQuery spQuery = new SPQuery();
                                            spQuery.ViewFields = "<FieldRef Name='ID' /><FieldRef Name='Title' /><FieldRef Name='PermMask' />";
                                            SPListItemCollection items = list.GetItems(spQuery);
                                            if (string.IsNullOrEmpty(doc.MessageID))
                                            {
                                                foreach (SPListItem tmpItem in items)
                                                {
                                                    // List items are matched with case-sensitive
                                                    // string.Equals on Title, rather than with OIEquals
                                                    // as in the library branch.
                                                    if (!tmpItem.Title.Equals(doc.ItemName))
                                                    {
                                                        state.Exists = false;
                                                    }
                                                    else
                                                    {
                                                        //check if item is exist
                                                        state.Exists = true;

                                                        //check out item?
                                                        state.HasPermission = tmpItem.DoesUserHavePermissions(currentUser, SPBasePermissions.EditListItems);

                                                        // List items have no check-out, so only the edit
                                                        // right decides whether ItemID is filled.
                                                        if (!state.HasPermission)
                                                        {
                                                            break;
                                                        }
                                                        else
                                                        {
                                                            state.ItemID = tmpItem.ID;
                                                        }

                                                        break;
                                                    }

                                                }

                                            }
                                            else
                                            {
                                                foreach (SPListItem tmpItem in items)
                                                {
                                                    object tmpMessageID = tmpItem.Properties[ProjectGlobal.ElriFenOutlookIntegrationMailItemMessageIDKey];
                                                    if (tmpMessageID != null &&
                                                        OI.OIUtility.OIEquals(doc.MessageID, TripleDESEncrypt.Decrypt(tmpMessageID.ToString(), ProjectGlobal.FeatureId.ToString())))
                                                    {
                                                        //check if item is exist
                                                        state.Exists = true;

                                                        //check out item?
                                                        state.HasPermission = tmpItem.DoesUserHavePermissions(currentUser, SPBasePermissions.EditListItems);

                                                        if (!state.HasPermission)
                                                        {
                                                            break;
                                                        }
                                                        else
                                                        {
                                                            state.ItemID = tmpItem.ID;
                                                        }

                                                        break;
                                                    }
                                                    else
                                                    {
                                                        state.Exists = false;
                                                    }
                                                }
                                            }



                                            stateCollection.Add(state);
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
            });

            // The faults are tested in this order, and ThrowSoapException never returns, so only
            // the first failing condition reaches the client. For example, a missing folder
            // reports InvalidDestination even though isDestinationAvailable is also false.
            if (!isValidDestination)
            {
                ThrowSoapException(OI.OIWebMethod.GetDocumentStates, OI.SoapExceptionErrorType.InvalidDestination);
            }
            if (!isDestinationAvailable)
            {
                ThrowSoapException(OI.OIWebMethod.GetDocumentStates, OI.SoapExceptionErrorType.DestinationDeactivated);
            }

            if (!hasPermission)
            {
                //has no permission
                ThrowSoapException(OI.OIWebMethod.GetDocumentStates, OI.SoapExceptionErrorType.NoPermission);
            }

            return OI.DocumentStateCollection.ToXml(stateCollection);
        }

        /// <summary>
        /// Gets all content type fileds in destination folder.
        /// </summary>
        /// <param name="serverRelativeUrl">Destination folder server relative url.</param>
        /// <param name="clientCode">The auto-generated ID for the client.</param>
        /// <returns>content type fileds in destination folder</returns>
        [WebMethod]
        public string GetDestinationFields(string serverRelativeUrl, string clientCode)
        {
            EnsureUserIsAuthenticated();

            // Only the user and the feature are checked; license and client registration are not
            // required to read field definitions.
            ValidateUserAndFeature(OI.OIWebMethod.GetDestinationFields, clientCode);

            bool isValidDestination = false;
            bool isDestinationAvailable = false;

            Guid webID = SPContext.Current.Web.ID;
            OI.OIContentTypeCollection contentTypeCollection = new OI.OIContentTypeCollection();

            // Makes the same destination checks as GetDocumentStates under the system account, but
            // no permission test is made for the caller.
            SecurityUtility.RunWithSystemAccountPrivileges(SPContext.Current.Site, delegate(SPSite delegateSite)
            {
                using (SPWeb delegateWeb = delegateSite.OpenWeb(webID))
                {
                    SPFolder folder = delegateWeb.GetFolder(serverRelativeUrl);
                    if (folder.Exists)
                    {
                        isValidDestination = true;

                        SPList list = delegateWeb.GetList(serverRelativeUrl);

                        if (list != null && IsDestinationAvailable(delegateSite, list.ParentWeb.ID, list.ID))
                        {
                            isDestinationAvailable = true;

                            // The same list setting decides, during upload, whether UpdateMetadata
                            // uses the chosen content type or the first metadata entry.
                            contentTypeCollection.EnableContentType = list.ContentTypesEnabled;

                            OI.OIContentType type = null;
                            SPContentType tmpType = null;
                            OI.OIFieldCollection fields = null;
                            OI.OIField field = null;
                            foreach (SPContentType myType in list.ContentTypes)
                            {
                                tmpType = myType;
                                // Read-only content types and those whose ID descends from Folder
                                // are skipped, leaving the item content types the client can
                                // choose from.
                                if (!tmpType.ReadOnly)
                                {
                                    if (!tmpType.Id.IsChildOf(SPBuiltInContentTypeId.Folder))
                                    {
                                        type = new OI.OIContentType();
                                        type.Id = tmpType.Id.ToString();
                                        type.Name = tmpType.Name;
                                        type.Description = tmpType.Description;
                                        fields = new OI.OIFieldCollection();

                                        foreach (SPField myField in tmpType.Fields)
                                        {
                                            // Only visible, writable fields of type Text, Note,
                                            // DateTime or Boolean are offered; lookups, choices,
                                            // numbers and all other types are left out.
                                            if (!myField.Hidden && !myField.ReadOnlyField)
                                            {
                                                if (myField.Type == SPFieldType.Text || myField.Type == SPFieldType.Note || myField.Type == SPFieldType.DateTime || myField.Type == SPFieldType.Boolean)
                                                {
                                                    field = new OI.OIField();
                                                    field.Title = myField.Title;
                                                    field.InternalName = myField.InternalName;
                                                    // TypeAsString is the type name, e.g. "Text" or
                                                    // "Boolean", and is passed to the client as is.
                                                    field.Type = myField.TypeAsString;
                                                    fields.Fields.Add(field);
                                                }
                                            }
                                        }

                                        type.Fields = fields;
                                        // A content type with no qualifying fields is still
                                        // listed, with an empty field collection.
                                        contentTypeCollection.Fields.Add(type);
                                    }
                                }
                            }
                        }
                    }
                }
            });

            // Uses the same fault order as GetDocumentStates, without the permission step.
            if (!isValidDestination)
            {
                ThrowSoapException(OI.OIWebMethod.GetDestinationFields, OI.SoapExceptionErrorType.InvalidDestination);
            }
            if (!isDestinationAvailable)
            {
                ThrowSoapException(OI.OIWebMethod.GetDestinationFields, OI.SoapExceptionErrorType.DestinationDeactivated);
            }

            return OI.OIContentTypeCollection.ToXml(contentTypeCollection);
        }

        /// <summary>
        /// Uploads Outlook item to destination site.
        /// </summary>
        /// <param name="file">The file data of uploaded item evelope file.</param>
        /// <param name="serverRelativeUrl">Destination folder server relative url.</param>
        /// <param name="manifestXmlString">The xml of manifest information about uploaded item evelope file.</param>
        /// <param name="metadataXmlString">The xml of metadata information about uploaded item.</param>
        /// <param name="credential">The identity used to get current user in different zone.</param>
        /// <param name="clientCode">The auto-generated ID for the client.</param>
        /// <returns>XML of the uploaded item manifest</returns>
        [WebMethod]
        public string UploadDocument(byte[] file, string serverRelativeUrl, string manifestXmlString, string metadataXmlString, string credential, string clientCode)
        {
            EnsureUserIsAuthenticated();

            ValidateCurrentAccess(OI.OIWebMethod.UploadDocument, clientCode);

            // The manifest is parsed before validation because ValidateServerSettings reads the
            // item name and attachment names for the blocked-extension test.
            OI.MailManifest manifest = OI.MailManifest.XmlToMailManifest(manifestXmlString);

            #region Validate Settings and Permissions
            bool isContentTypeEnabled = false;
            // Throws a SOAP fault for a bad or disabled destination, missing permission, an
            // oversized file or a blocked extension, so nothing below runs unless all checks pass.
            // It also reports whether the list uses content types.
            ValidateServerSettings(file, manifest, serverRelativeUrl, out isContentTypeEnabled);
            #endregion

            // When manifest is null nothing is written, and this Success name is returned instead
            // of a manifest.
            string result = OI.WebMethodResult.Success.ToString();
            try
            {
                if (manifest != null)
                {
                    SPListItem uploadedItem;
                    // A new SPSite is opened from the context IDs without elevation, so the writes
                    // run under the caller's identity. The using blocks dispose both objects.
                    using (SPSite uploadSite = new SPSite(SPContext.Current.Site.ID))
                    using (SPWeb web = uploadSite.OpenWeb(SPContext.Current.Web.ID))
                    {
                        SPFolder folder = web.GetFolder(serverRelativeUrl);

                        SPList list = web.GetList(serverRelativeUrl);

                        // Libraries store the envelope as a file in the folder; other lists keep
                        // it as an attachment on an item.
                        if (list.BaseTemplate == SPListTemplateType.DocumentLibrary || list.BaseTemplate == SPListTemplateType.PictureLibrary)
                        {
                            // The third argument overwrites an existing file of the same name
                            // instead of failing.
                            SPFile tmpFile = folder.Files.Add(manifest.ItemName, file, true);
                            uploadedItem = tmpFile.Item;
                        }
                        else
                        {
                            try
                            {
                                // For lists, manifest.ItemID names an item to replace. GetItemById
                                // throws when no such item exists; that is mapped to null and
                                // handled as a new item.
                                uploadedItem = list.Items.GetItemById(manifest.ItemID);
                            }
                            catch (Exception)
                            {
                                uploadedItem = null;
                            }

                            if (uploadedItem == null)
                            {
                                // Builds the web URL followed by the folder URL, so the new item
                                // is created inside the target folder rather than at the list
                                // root.
                                string itemUrl = string.Format("{0}/{1}", list.ParentWeb.Url, folder.Url);
                                uploadedItem = list.Items.Add(itemUrl, SPFileSystemObjectType.File);

                                uploadedItem["Title"] = manifest.ItemName;

                                // The envelope is attached only when the list allows attachments;
                                // otherwise the item keeps just its title and metadata.
                                if (list.EnableAttachments &&
                          uploadedItem.Attachments != null)
                                {
                                    uploadedItem.Attachments.Add(manifest.ItemName, file);
                                }
                            }
                            else
                            {
                                // Replacing an item on a versioned list works in steps. A new item
                                // is created in the same folder, every old version's values are
                                // replayed into it, and the old item is deleted. Only then are the
                                // new title and attachment applied, so the history continues on
                                // the replacement.
                                if (list.EnableVersioning)
                                {
                                    // The root folder has no item and takes a plain Add. A
                                    // subfolder needs Add with its server-relative URL to place
                                    // the item inside it.
                                    SPListItem itemToBeOverwritten = (folder.Item != null) ? list.Items.Add(folder.ServerRelativeUrl, SPFileSystemObjectType.File) : list.Items.Add();

                                    CopyFieldValuesWithVersion(uploadedItem, itemToBeOverwritten);

                                    // Deletion happens only after CopyFieldValuesWithVersion has
                                    // read all versions of the source item.
                                    list.Items.DeleteItemById(uploadedItem.ID);
                                    // Saves the copied state; the new title and attachment are
                                    // saved later by SystemUpdate in UpdateMetadata.
                                    itemToBeOverwritten.Update();

                                    itemToBeOverwritten["Title"] = manifest.ItemName;

                                    if (list.EnableAttachments &&
                              itemToBeOverwritten.Attachments != null)
                                    {
                                        itemToBeOverwritten.Attachments.Add(manifest.ItemName, file);
                                    }

                                    uploadedItem = itemToBeOverwritten;
                                }
                                else
                                {
                                    // Without versioning the old item is deleted and a fresh one
                                    // is created in the same folder, so earlier values are not
                                    // carried over.
                                    list.Items.DeleteItemById(manifest.ItemID);


                                    uploadedItem = (folder.Item != null) ? list.Items.Add(folder.ServerRelativeUrl, SPFileSystemObjectType.File) : list.Items.Add();

                                    uploadedItem["Title"] = manifest.ItemName;

                                    if (list.EnableAttachments &&
                              uploadedItem.Attachments != null)
                                    {
                                        uploadedItem.Attachments.Add(manifest.ItemName, file);
                                    }
                                }
                            }

                        }
                    }
         
                    // Runs for every branch. It writes the mapped mail fields, the encrypted
                    // message ID and the content type, and saves with SystemUpdate when mapping
                    // data is present.
                    UpdateMetadata(metadataXmlString, manifest, uploadedItem, isContentTypeEnabled);

                    manifest.Uploaded = true;

                    result = XmlSerializerT<OI.MailManifest>.Serialize(manifest);
                }
            }
            catch (Exception ex)
            {
                // Any failure while writing the item or its metadata is reported inside the
                // manifest, as Uploaded false plus the exception text, rather than as a SOAP
                // fault.
                manifest.Uploaded = false;
                manifest.UploadMessage = ex.Message;
                result = XmlSerializerT<OI.MailManifest>.Serialize(manifest);
            }

            return result;
        }

        /// <summary>
        /// Collects every upload precondition in one system-account pass, then throws the first
        /// failure in this order: invalid destination, disabled destination, no permission, file
        /// too large, blocked extension. The content-type flag is assigned before any fault is
        /// raised.
        /// </summary>
        private void ValidateServerSettings(byte[] file, OI.MailManifest manifest, string serverRelativeUrl, out bool isContentTypeEnabled)
        {
            SPUser currentUser = SPContext.Current.Web.CurrentUser;
            Guid webID = SPContext.Current.Web.ID;

            bool hasPermission = true;
            bool isValidDestination = false;
            bool isDestinationAvailable = false;
            bool isFileSizeAllowed = true;
            bool isFileBlocked = false;
            bool isCTEnabled = false;

            SecurityUtility.RunWithSystemAccountPrivileges(SPContext.Current.Site, delegate(SPSite delegateSite)
            {
                // MaximumFileSize is configured in megabytes. For example, 50 gives 50 * 1024 *
                // 1024 = 52,428,800 bytes, and any longer array fails.
                int maxFileSize = delegateSite.WebApplication.MaximumFileSize * 1024 * 1024;
                if (file.LongLength > maxFileSize)
                {
                    isFileSizeAllowed = false;
                }

                // The extension keeps its dot and is taken only when the last dot comes after the
                // first character. "report.msg" gives ".msg", while ".profile" or "README" give an
                // empty string and are never blocked.
                string fileExtension = (manifest.ItemName.LastIndexOf('.') > 0) ? manifest.ItemName.Substring(manifest.ItemName.LastIndexOf('.')) : string.Empty;
                foreach (string blockedFileExtenstion in delegateSite.WebApplication.BlockedFileExtensions)
                {
                    // Contains is a substring test, so a blocked entry "exe" matches ".exe" as
                    // well as any longer extension that contains those letters.
                    if ((!string.IsNullOrEmpty(fileExtension)) && (fileExtension.Contains(blockedFileExtenstion)))
                    {
                        isFileBlocked = true;
                        break;
                    }
                }

                // Each attachment name goes through the same test; one blocked attachment blocks
                // the whole upload.
                if (manifest.AttachmentInfos.Count > 0)
                {
                    string tempExtension;
                    foreach (OI.AttachmentInfo tempAttachmentInfo in manifest.AttachmentInfos)
                    {
                        tempExtension = (tempAttachmentInfo.ItemName.LastIndexOf('.') > 0) ? tempAttachmentInfo.ItemName.Substring(tempAttachmentInfo.ItemName.LastIndexOf('.')) : string.Empty;

                        if (!string.IsNullOrEmpty(tempExtension))
                        {
                            foreach (string blockedFileExtenstion in delegateSite.WebApplication.BlockedFileExtensions)
                            {
                                if (tempExtension.Contains(blockedFileExtenstion))
                                {
                                    isFileBlocked = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                using (SPWeb web = delegateSite.OpenWeb(webID))
                {
                    SPFolder folder = web.GetFolder(serverRelativeUrl);
                    if (folder.Exists)
                    {
                        isValidDestination = true;

                        SPList list = web.GetList(serverRelativeUrl);
                        // Captured for the out parameter; it stays false when the folder does not
                        // exist.
                        isCTEnabled = list.ContentTypesEnabled;

                        if (list != null && IsDestinationAvailable(delegateSite, list.ParentWeb.ID, list.ID))
                        {
                            isDestinationAvailable = true;

                            if (folder.Item != null)
                            {
                                hasPermission = DoesUserHavePermissions(currentUser, folder.Item);
                            }
                            else
                            {
                                hasPermission = DoesUserHavePermissions(currentUser, list);
                            }
                        }
                    }
                }

            });

            isContentTypeEnabled = isCTEnabled;

            if (!isValidDestination)
            {
                ThrowSoapException(OI.OIWebMethod.UploadDocument, OI.SoapExceptionErrorType.InvalidDestination);
            }
            if (!isDestinationAvailable)
            {
                ThrowSoapException(OI.OIWebMethod.UploadDocument, OI.SoapExceptionErrorType.DestinationDeactivated);
            }

            if (!hasPermission)
            {
                //has no permission
                ThrowSoapException(OI.OIWebMethod.UploadDocument, OI.SoapExceptionErrorType.NoPermission);
            }

            if (!isFileSizeAllowed)
            {
                ThrowSoapException(OI.OIWebMethod.UploadDocument, OI.SoapExceptionErrorType.FileExceedMaxiumSize);
            }

            if (isFileBlocked)
            {
                ThrowSoapException(OI.OIWebMethod.UploadDocument, OI.SoapExceptionErrorType.FileIsBlocked);
            }

        }

        private SPUser GetCurrentUserFromCredential(string credential)
        {
            SPUser result = null;
            try
            {
                result = SPContext.Current.Site.RootWeb.AllUsers[credential];
            }
            catch (Exception)
            {

            }

            return result;
        }

        /// <summary>
        /// Replays the source item's history into destinationItem. Each version, oldest first, has
        /// its copyable values written and is followed by Update. On a versioned list this makes
        /// every source version one destination version.
        /// </summary>
        private static void CopyFieldValuesWithVersion(SPListItem sourceItem, SPListItem destinationItem)
        {
            SPListItemVersionCollection versions = sourceItem.Versions;

            int count = versions.Count;

            //copy versions from oldest to newest
            for (int index = count - 1; index >= 0; index--)
            {
                // With three versions the loop visits index 2, then 1, then 0. Index 0 is the
                // current version, so it is written last and becomes the destination's current
                // state.
                SPListItemVersion currentVersion = versions[index];

                //Iterate over each field
                foreach (SPField field in sourceItem.Fields)
                {
                    // Copyable fields are matched by display Title, both for the presence test and
                    // when reading the version and writing the destination.
                    if (FieldShouldBeCopied(field))
                    {
                        if (destinationItem.Fields.ContainsField(field.Title))
                        {
                            //We need to adjust our date fields to account for situations where our timezone is different than the server
                            if (currentVersion[field.Title] is DateTime)
                            {
                                destinationItem[field.Title] = sourceItem.Web.RegionalSettings.TimeZone.UTCToLocalTime((DateTime)currentVersion[field.Title]);
                            }
                            else
                            {
                                try
                                {
                                    // Values the destination refuses are skipped silently, so one
                                    // bad field does not stop the rest of the version.
                                    destinationItem[field.Title] = currentVersion[field.Title];
                                }
                                catch { }
                            }
                        }
                    }

                    else if (field.Title == "Created" || field.Title == "Modified" || field.Title == "Created By" || field.Title == "Modified By")
                    {
                        //We need to adjust our date fields to account for situations where our timezone is different than the server
                        if (currentVersion[field.Title] is DateTime)
                        {
                            destinationItem[field.Title] = sourceItem.Web.RegionalSettings.TimeZone.UTCToLocalTime((DateTime)currentVersion[field.Title]);
                        }
                        else
                        {
                            // Created, Modified and the author and editor fields are copied here
                            // by Title when FieldShouldBeCopied rejects them, so the replacement
                            // keeps their values. Unlike the branch above there is no try/catch,
                            // so a refused value ends the copy and reaches UploadDocument's catch.
                            destinationItem[field.Title] = currentVersion[field.Title];
                        }
                    }
                }
                destinationItem.Update();
            }
        }

        /// <summary>
        /// Accepts writable fields other than those of invalid, attachment, file and computed
        /// types, and excludes the copy-tracking and content type fields. Attachments are added by
        /// UploadDocument, and the content type is set by UpdateMetadata.
        /// </summary>
        private static bool FieldShouldBeCopied(SPField field)
        {
            return !field.ReadOnlyField
                && field.Type != SPFieldType.Invalid
                && field.Type != SPFieldType.Attachments
                && field.Type != SPFieldType.File
                && field.Type != SPFieldType.Computed
                && field.InternalName != "_HasCopyDestinations"
                && field.InternalName != "_CopySource"
                && field.InternalName != "ContentTypeId";
        }

        private string[] GetServerIPs()
        {
            string[] _ips = new string[3];

            IPAddress[] ipAddr = Dns.GetHostAddresses(Dns.GetHostName());

            for (int i = 0; i < 3; i++)
            {
                _ips[i] = ipAddr[i].ToString();
            }

            return _ips;
        }

        /// <summary>
        /// Gets all site collections in farm.
        /// </summary>
        /// <param name="serverUrl">The Url of current site collection</param>
        /// <returns>site collection which involved in this farm.</returns>
        [WebMethod]
        public string GetSiteCollection(string serverUrl)
        {
            EnsureUserIsAuthenticated();

            string result = string.Empty;

            List<OI.DestinationSite> tmpDestSites = new List<OI.DestinationSite>();

            OI.DestinationSite tmpDestSite = null;

            try
            {
                // serverUrl opens the site whose farm is enumerated, and it also supplies the
                // scheme and host written into every returned URL.
                using (SPSite tmpSite = new SPSite(serverUrl))
                {
                    SecurityUtility.RunWithSystemAccountPrivileges(tmpSite, delegate(SPSite delegateSite)
                        {

                            // Walks every web service and every non-administration web application
                            // of the farm, adding one DestinationSite per site collection.
                            SPWebServiceCollection col = new SPWebServiceCollection(delegateSite.WebApplication.Farm);
                            foreach (SPWebService webService in col)
                            {
                                foreach (SPWebApplication webApp in webService.WebApplications)
                                {
                                    if (!webApp.IsAdministrationWebApplication)
                                    {
                                        // A failure inside one web application drops that
                                        // application's remaining sites but lets enumeration
                                        // continue with the next application.
                                        try
                                        {
                                            foreach (SPSite mySite in webApp.Sites)
                                            {
                                                tmpDestSite = new OI.DestinationSite();

                                                tmpDestSite.ID = mySite.ID.ToString();
                                                // Keeps the site's path and port but takes the
                                                // scheme and host from serverUrl, so a site stored
                                                // under one host name is returned under the host the
                                                // client used.
                                                tmpDestSite.Url = ReplaceSiteHost(serverUrl, mySite.Url, false);

                                                tmpDestSites.Add(tmpDestSite);
                                                // Each SPSite yielded by the Sites collection is
                                                // disposed once its ID and URL have been read.
                                                mySite.Dispose();
                                            }

                                        }
                                        catch (Exception)
                                        {

                                        }
                                    }
                                }
                            }

                        });
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            // When there are no sites the reply is an empty string rather than an encrypted empty
            // list; otherwise the XML is encrypted with the feature-ID key.
            if (tmpDestSites.Count > 0)
            {
                result = TripleDESEncrypt.Encrypt(XmlSerializerT<List<OI.DestinationSite>>.Serialize(tmpDestSites), ProjectGlobal.FeatureId.ToString());
            }

            return result;
        }

        /// <summary>
        /// Gets current site info.
        /// </summary>
        /// <param name="siteUrl">The URL of the site where the site content list is located.</param>
        /// <returns>current site info.</returns>
        [WebMethod]
        public string GetCurrentSiteCollection(string siteUrl)
        {
            EnsureUserIsAuthenticated();

            string result = string.Empty;

            try
            {
                SPSite tmpSite = null;

                // With siteUrl the named site is opened; otherwise the current request's site is
                // reopened by ID.
                if (!string.IsNullOrEmpty(siteUrl))
                {
                    tmpSite = new SPSite(siteUrl);
                }
                else
                {
                    // A site of its own, since the one below is disposed and the context's must not be.
                    tmpSite = new SPSite(SPContext.Current.Site.ID);
                }

                if (tmpSite != null)
                {
                    using (tmpSite)
                    {
                        using (SPWeb web = tmpSite.OpenWeb())
                        {
                            if (DoesUserExist(web.CurrentUser, tmpSite))
                            {
                                // The reply has the form "<site ID>$<site URL>" when the current
                                // user resolves in the site's users, so the client splits it on
                                // '$'. Otherwise a plain message is returned.
                                result = tmpSite.ID.ToString() + "$" + tmpSite.Url;
                            }
                            else
                            {
                                result = "Does not exist current user.";
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return result;
        }

        /// <summary>
        /// Builds the From text within the field's maximum length. A sender whose name equals the
        /// address appears as the address alone; otherwise the text is Name&lt;address&gt;, then
        /// the name alone, then dots when even the name does not fit. A null sender name yields
        /// null.
        /// </summary>
        private string GetFromFieldValue(OI.MailManifest manifest, string internalName, SPFieldCollection fields)
        {
            string value = null;

            if (manifest.SenderName != null)
            {

                // For field types other than text GetFieldMaxLength returns 0, so any non-empty
                // sender becomes "..." through SetFieldValueToEllipsis.
                int fieldMaxLength = GetFieldMaxLength(internalName, fields);
                if (manifest.SenderName.Equals(manifest.SenderEmailAddress))
                {
                    if (manifest.SenderEmailAddress.Length <= fieldMaxLength)
                    {
                        value = manifest.SenderEmailAddress;
                    }
                    else
                    {
                        value = SetFieldValueToEllipsis(fieldMaxLength);
                    }

                    return value;
                }

                // Example with max 20: a 7-character name and a 9-character address give the
                // 18-character Name<address>. With max 15 that text is too long and the name alone
                // is stored. A name longer than 15 becomes "...".
                if (manifest.SenderName.Length <= fieldMaxLength)
                {
                    value = string.Format("{0}<{1}>", manifest.SenderName, manifest.SenderEmailAddress);
                    if (value.Length > fieldMaxLength)
                    {
                        value = manifest.SenderName;
                    }
                }
                else
                {
                    value = SetFieldValueToEllipsis(fieldMaxLength);
                }
            }

            return value;
        }

        /// <summary>
        /// Returns as many dots as fit, up to three: 1 gives ".", 2 gives "..", and any other
        /// value, including 0, gives "...".
        /// </summary>
        private static string SetFieldValueToEllipsis(int maxLen)
        {
            string fieldValue;
            if (maxLen == 1)
            {
                fieldValue = ".";
            }
            else if (maxLen == 2)
            {
                fieldValue = "..";
            }
            else
            {
                fieldValue = "...";
            }
            return fieldValue;
        }

        /// <summary>
        /// Joins recipients of one type into a "; "-separated text that fits the field's maximum
        /// length. Address-only recipients appear as the address, others as Name&lt;address&gt;.
        /// Before adding an entry that is not the last of its type, room for "; ..." is reserved,
        /// so a cut list can end with an ellipsis marking omitted recipients.
        /// </summary>
        private string GetFieldValue(OI.MailManifest manifest, OI.RecipientTypes type, string internalName, SPFieldCollection fields)
        {
            System.Text.StringBuilder value = new System.Text.StringBuilder();
            int fieldMaxLength = GetFieldMaxLength(internalName, fields);

            List<OI.Recipient> recipients = manifest.Recipients;

            // Knowing the total of this type lets the loop recognise the last matching recipient,
            // which needs neither a separator nor reserved ellipsis room.
            int countOfTheSameType = GetRecipientCountOfTheSameType(type, recipients);

            int currentCountOfTheSameType = 0;

            for (int i = 0; i < recipients.Count; i++)
            {
                if (recipients[i].RecipientType == type)
                {
                    currentCountOfTheSameType++;
                    if (recipients[i].Name.Equals(recipients[i].Email))
                    {
                        // Example with max 30 and two 12-character addresses: the first needs
                        // 0+12+2+3 = 17 and is appended with "; ", giving 14 characters. The
                        // second is last and needs 14+12 = 26, giving 26 characters in all. With
                        // max 10 the first already needs 17 > 10, so only "..." is written.
                        if (currentCountOfTheSameType == countOfTheSameType && value.Length + recipients[i].Email.Length > fieldMaxLength || currentCountOfTheSameType < countOfTheSameType && value.Length + recipients[i].Email.Length + "; ".Length + "...".Length > fieldMaxLength)
                        {
                            int idx = value.ToString().LastIndexOf("; ");
                            // No separator yet means nothing has been written, so the field
                            // receives only dots sized to the limit.
                            if (idx == -1)
                            {
                                value.Append(SetFieldValueToEllipsis(fieldMaxLength));
                            }
                            else if (currentCountOfTheSameType < countOfTheSameType)
                            {
                                value.Append("; ");
                                value.Append("...");
                            }
                            break;
                        }
                        value.Append(recipients[i].Email);
                        if (currentCountOfTheSameType < countOfTheSameType)
                        {
                            value.Append("; ");
                        }
                        continue;
                    }

                    // The name check reserves room for the name and, when more recipients follow,
                    // for "; ...". The address is checked separately below.
                    if (currentCountOfTheSameType == countOfTheSameType && value.Length + recipients[i].Name.Length > fieldMaxLength || currentCountOfTheSameType < countOfTheSameType && value.Length + recipients[i].Name.Length + "; ".Length + "...".Length > fieldMaxLength)
                    {
                        int idx = value.ToString().LastIndexOf("; ");
                        if (idx == -1)
                        {
                            value.Append(SetFieldValueToEllipsis(fieldMaxLength));
                        }
                        else if (currentCountOfTheSameType < countOfTheSameType)
                        {
                            value.Append("; ");
                            value.Append("...");
                        }
                        break;
                    }
                    value.Append(recipients[i].Name);

                    // When the name fitted but "<address>" would not, the entry stays as the bare
                    // name. It is followed by "; ..." if more recipients of this type remain.
                    if (currentCountOfTheSameType == countOfTheSameType && value.Length + "<".Length + recipients[i].Email.Length + ">".Length > fieldMaxLength || currentCountOfTheSameType < countOfTheSameType && value.Length + "<".Length + recipients[i].Email.Length + ">".Length + "; ".Length + "...".Length > fieldMaxLength)
                    {
                        if (currentCountOfTheSameType < countOfTheSameType)
                        {
                            value.Append("; ");
                            value.Append("...");
                        }
                        break;
                    }
                    value.Append("<");
                    value.Append(recipients[i].Email);
                    value.Append(">");

                    // The last recipient of this type ends the loop without a trailing separator.
                    if (currentCountOfTheSameType == countOfTheSameType)
                    {
                        break;
                    }

                    if (currentCountOfTheSameType < countOfTheSameType)
                    {
                        value.Append("; ");
                        continue;
                    }
                }
            }

            return value.ToString();
        }

        /// <summary>
        /// Counts recipients of the given type. When there are none, GetFieldValue's loop never
        /// matches and returns an empty string.
        /// </summary>
        private static int GetRecipientCountOfTheSameType(OI.RecipientTypes type, List<OI.Recipient> recipients)
        {
            int count = 0;
            foreach (OI.Recipient currentRecipient in recipients)
            {
                if (currentRecipient.RecipientType == type)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Reads the encrypted destination settings string from the root web's property bag, first
        /// inside SecurityUtility.RunWithoutAccessDenied. On UnauthorizedAccessException it reads
        /// again through an elevated site opened by the same ID. A missing key returns null to
        /// IsDestinationAvailable.
        /// </summary>
        private string GetDestinationSettings(SPSite site)
        {
            string properties = string.Empty;
            SecurityUtility.RunWithoutAccessDenied(new SPSecurity.CodeToRunElevated(delegate
                {
                    try
                    {
                        properties = site.RootWeb.Properties[ProjectGlobal.ElriFenOutlookIntegrationDestinationListSettingsKey];
                    }
                    catch (UnauthorizedAccessException)
                    {
                        SecurityUtility.RunWithElevatedPrivileges(site.ID, delegate(SPSite delegateSite)
                        {
                            properties = delegateSite.RootWeb.Properties[ProjectGlobal.ElriFenOutlookIntegrationDestinationListSettingsKey];
                        });
                    }
                }));
            return properties;
        }

        /// <summary>
        /// Writes mail properties into the fields the client mapped. With content types enabled it
        /// uses the metadata of the content type chosen on the client, otherwise the first entry.
        /// Each mapping applies only when its internal name is set and present on the item, and
        /// strings are fitted to the field length. The message ID is stored encrypted for
        /// GetDocumentStates. SystemUpdate(true) saves without changing Modified or Editor while
        /// adding a version.
        /// </summary>
        private void UpdateMetadata(string metadataXml, OI.MailManifest manifest, SPListItem item, bool isContentTypesEnabled)
        {
            OI.MailMetadata metadata = OI.MailMetadata.XmlToMailMetadata(metadataXml);

            // Replaced on both branches below; the initial instance is never used.
            OI.ContentTypeMetaData currentMetadata = new OI.ContentTypeMetaData();

            if (isContentTypesEnabled)
            {
                currentMetadata = metadata.CurrentContentType;
            }
            else
            {
                currentMetadata = metadata.ContentTypeMDs[0];
            }

            OI.MetaData md = currentMetadata.MetaDatas;
            if (md != null)
            {
                SPFieldCollection fields = item.Fields;
                // ContainsField accepts display or internal names, so a mapping is skipped when
                // the client names a field the item lacks.
                if (!string.IsNullOrEmpty(md.SubjectFieldInternalName) && fields.ContainsField(md.SubjectFieldInternalName))
                {
                    item[md.SubjectFieldInternalName] = GetValidLengthFieldValue(manifest.Subject, md.SubjectFieldInternalName, fields);
                }
                if (!string.IsNullOrEmpty(md.FromFieldInternalName) && fields.ContainsField(md.FromFieldInternalName))
                {
                    item[md.FromFieldInternalName] = GetFromFieldValue(manifest, md.FromFieldInternalName, fields);
                }
                if (!string.IsNullOrEmpty(md.ToFieldInternalName) && fields.ContainsField(md.ToFieldInternalName))
                {
                    item[md.ToFieldInternalName] = GetFieldValue(manifest, OI.RecipientTypes.To, md.ToFieldInternalName, fields);
                }
                if (!string.IsNullOrEmpty(md.CCFieldInternalName) && fields.ContainsField(md.CCFieldInternalName))
                {
                    item[md.CCFieldInternalName] = GetFieldValue(manifest, OI.RecipientTypes.CC, md.CCFieldInternalName, fields);
                }
                if (!string.IsNullOrEmpty(md.SentOnFieldInternalName) && fields.ContainsField(md.SentOnFieldInternalName))
                {
                    // DateTime.MinValue marks a missing send time, so the field is left as it is.
                    if (manifest.SentOn.CompareTo(DateTime.MinValue) != 0)
                    {
                        item[md.SentOnFieldInternalName] = manifest.SentOn;
                    }
                }
                if (!string.IsNullOrEmpty(md.ImportanceFieldInternalName) && fields.ContainsField(md.ImportanceFieldInternalName))
                {
                    item[md.ImportanceFieldInternalName] = GetValidLengthFieldValue(manifest.Importance, md.ImportanceFieldInternalName, fields);
                }
                if (!string.IsNullOrEmpty(md.FlaggedFieldInternalName) && fields.ContainsField(md.FlaggedFieldInternalName))
                {
                    item[md.FlaggedFieldInternalName] = manifest.Flagged;
                }
                if (!string.IsNullOrEmpty(md.CategoryFieldInternalName) && fields.ContainsField(md.CategoryFieldInternalName))
                {
                    // Categories and Flagged are assigned without any length fitting.
                    item[md.CategoryFieldInternalName] = manifest.Categories;
                }
                if (!string.IsNullOrEmpty(manifest.MessageID))
                {
                    // Encrypted with the feature-ID key, which GetDocumentStates uses to decrypt
                    // the ID and match later uploads of the same mail.
                    item.Properties[ProjectGlobal.ElriFenOutlookIntegrationMailItemMessageIDKey] = TripleDESEncrypt.Encrypt(manifest.MessageID, ProjectGlobal.FeatureId.ToString());
                }

                SPContentTypeId ctid = new SPContentTypeId(currentMetadata.ContentTypeID);
                // The content type is set even when the list has content types disabled, in which
                // case it comes from the first metadata entry.
                item["ContentTypeId"] = ctid;

                item.SystemUpdate(true);
            }
        }

        /// <summary>
        /// Single-line text fields give their MaxLength. Multi-line fields give Int32.MaxValue when
        /// unlimited in document libraries and 255 otherwise. Any other field type gives 0.
        /// </summary>
        private static int GetFieldMaxLength(string internalName, SPFieldCollection fields)
        {
            int fieldMaxLength = 0;
            SPFieldText textField = fields.GetFieldByInternalName(internalName) as SPFieldText;
            if (textField != null)
            {
                fieldMaxLength = textField.MaxLength;
            }
            else
            {
                SPFieldMultiLineText multiLineTextField = fields.GetFieldByInternalName(internalName) as SPFieldMultiLineText;
                if (multiLineTextField != null)
                {
                    if (multiLineTextField.UnlimitedLengthInDocumentLibrary)
                    {
                        // Int32.MaxValue lets every length test in GetFromFieldValue and
                        // GetFieldValue pass.
                        fieldMaxLength = Int32.MaxValue;
                    }
                    else
                    {
                        fieldMaxLength = 255;
                    }
                }
            }
            return fieldMaxLength;
        }

        /// <summary>
        /// Applies the same length rules as GetFieldMaxLength but shortens the text itself;
        /// unlimited multi-line fields and non-text fields keep it whole. A null value becomes an
        /// empty string, because a StringBuilder built from null starts empty.
        /// </summary>
        private static string GetValidLengthFieldValue(string fieldValue, string internalName, SPFieldCollection fields)
        {
            StringBuilder sb = new StringBuilder(fieldValue);
            SPFieldText textField = fields.GetFieldByInternalName(internalName) as SPFieldText;
            if (textField != null)
            {
                TruncateFieldValue(sb, textField.MaxLength);
            }
            else
            {
                SPFieldMultiLineText multiLineTextField = fields.GetFieldByInternalName(internalName) as SPFieldMultiLineText;
                if (multiLineTextField != null && !multiLineTextField.UnlimitedLengthInDocumentLibrary)
                {
                    TruncateFieldValue(sb, 255);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Cuts the builder in place to maxLength, including a trailing "...". For example, a
        /// 10-character value with max 8 keeps 5 characters and appends "...", 8 in total. A limit
        /// of 1 or 2 leaves only dots, and a value within the limit is untouched.
        /// </summary>
        private static void TruncateFieldValue(StringBuilder fieldValue, int maxLength)
        {
            if (fieldValue.Length > maxLength)
            {
                if (maxLength == 1)
                {
                    // Using the whole current text as the search string replaces the entire
                    // content with the dots.
                    fieldValue.Replace(fieldValue.ToString(), ".");
                    return;
                }
                else if (maxLength == 2)
                {
                    fieldValue.Replace(fieldValue.ToString(), "..");
                    return;
                }

                int tempIndex = maxLength - "...".Length;
                int removeLength = fieldValue.Length - tempIndex;
                fieldValue.Remove(tempIndex, removeLength);
                fieldValue.Append("...");
            }
        }

        /// <summary>
        /// A list counts as an enabled destination only when the root web's settings decrypt to a
        /// DestinationSite whose GetDestinationList finds both the web ID and the list ID. Any
        /// failure to read, decrypt or deserialize the settings makes it unavailable.
        /// </summary>
        private bool IsDestinationAvailable(SPSite site, Guid parentWebID, Guid listID)
        {
            bool isAvailable = false;
            try
            {
                string propertiesValue = GetDestinationSettings(site);

                OI.DestinationSite destSite = XmlSerializerT<OI.DestinationSite>.Deserialize(TripleDESEncrypt.Decrypt(propertiesValue, ProjectGlobal.FeatureId.ToString()));
                OI.DestinationList destList = destSite.GetDestinationList(parentWebID.ToString(), listID.ToString());

                if (destList != null)
                {
                    isAvailable = true;
                }
            }
            catch (Exception)
            {
            }


            return isAvailable;
        }

        private void UpdateDestinationInfo(SPSite site, List<OI.DestinationWeb> webs, SPUser currentUser, ref bool? existDestination, string siteUrl)
        {
            Guid tmpWebID;
            SPWeb tmpWeb = null;
            bool? tmpExistDestination;
            foreach (OI.DestinationWeb tmpDestWeb in webs)
            {
                tmpWebID = new Guid(tmpDestWeb.ID);
                tmpWeb = null;
                try
                {
                    tmpWeb = site.AllWebs[tmpWebID];
                    if (tmpWeb.ServerRelativeUrl != tmpDestWeb.ServerRelativeUrl)
                    {
                        tmpDestWeb.Available = false;
                    }
                    else
                    {
                        tmpExistDestination = null;
                        if (tmpDestWeb.Count > 0)
                        {
                            UpdateDestinationListInfo(tmpWeb, tmpDestWeb.Lists, currentUser, ref tmpExistDestination);
                        }

                        if (tmpDestWeb.SubWebs != null && tmpDestWeb.SubWebs.Count > 0)
                        {
                            UpdateDestinationInfo(site, tmpDestWeb.SubWebs, currentUser, ref existDestination, siteUrl);
                        }

                        tmpDestWeb.Title = tmpWeb.Title;
                        tmpDestWeb.Url = ReplaceSiteHost(siteUrl, tmpDestWeb.Url, true);
                        existDestination = (((tmpExistDestination ?? false) || (existDestination ?? false)) ? true : false);

                        tmpDestWeb.Available = existDestination ?? false;
                    }
                }
                catch (Exception)
                {
                    tmpDestWeb.Available = false;
                }
                finally
                {
                    if (tmpWeb != null)
                    {
                        tmpWeb.Dispose();
                    }
                }
            }
        }

        private void UpdateDestinationListInfo(SPWeb web, List<OI.DestinationList> lists, SPUser currentUser, ref bool? existDestination)
        {
            Guid tmpListID;
            SPList tmpList = null;
            List<SPFolder> lstFolders;
            int folderCount;
            SPListItemCollection folders;
            SPFolder tmpSpFolder;
            List<OI.DestinationFolder> tmpRootFolders;
            OI.DestinationFolder tmpDestFolder;
            foreach (OI.DestinationList tmpDestList in lists)
            {
                tmpListID = new Guid(tmpDestList.ID);
                tmpList = null;
                try
                {
                    tmpList = web.Lists[tmpListID];
                }
                catch (Exception)
                {
                }
                if (tmpList != null)
                {
                    if (DoesUserHavePermissions(currentUser, tmpList))
                    {
                        tmpDestList.Title = tmpList.Title;
                        tmpDestList.Available = true;
                        existDestination = existDestination ?? true;
                        tmpDestList.Folders.Clear();

                        lstFolders = new List<SPFolder>();
                        folderCount = 0;

                        folders = tmpList.Folders;
                        foreach (SPListItem tmpFolder in folders)
                        {
                            tmpSpFolder = tmpFolder.Folder;
                            if (tmpSpFolder.ParentFolder.Url.Equals(tmpList.RootFolder.Url) && DoesUserHavePermissions(currentUser, tmpFolder))
                            {
                                lstFolders.Add(tmpSpFolder);
                                folderCount++;
                            }
                        }

                        if (folderCount > 0)
                        {
                            tmpRootFolders = new List<OI.DestinationFolder>();
                            tmpDestFolder = null;
                            foreach (SPFolder tmpFolder in lstFolders)
                            {
                                tmpDestFolder = new OI.DestinationFolder();

                                tmpDestFolder.ID = tmpFolder.UniqueId.ToString();
                                tmpDestFolder.InternalName = tmpFolder.Name;
                                tmpDestFolder.Name = tmpFolder.Name;
                                tmpDestFolder.Url = tmpFolder.Url;
                                tmpDestFolder.ServerRelativeUrl = tmpFolder.ServerRelativeUrl;
                                tmpDestFolder.ParentListID = tmpList.ID.ToString();
                                tmpDestFolder.ItemID = tmpFolder.Item.ID;
                                tmpDestFolder.Available = true;

                                AddSubFolder(tmpDestFolder, tmpFolder.SubFolders, tmpList.ID.ToString(), currentUser);

                                tmpRootFolders.Add(tmpDestFolder);
                            }

                            tmpDestList.Folders = tmpRootFolders;
                        }
                    }
                    else
                    {
                        tmpDestList.Available = false;
                        continue;
                    }
                }
                else
                {
                    tmpDestList.Available = false;
                    continue;
                }
            }
        }

        private void AddSubFolder(OI.DestinationFolder parentFolder, SPFolderCollection subFolders, string parentListId, SPUser currentUser)
        {
            int spFolderCount = subFolders.Count;

            if (spFolderCount > 0)
            {
                OI.DestinationFolder tmpDestFolder;

                foreach (SPFolder tempSubFolder in subFolders)
                {
                    if ((tempSubFolder != null) && (tempSubFolder.Item != null) && DoesUserHavePermissions(currentUser, tempSubFolder.Item))
                    {
                        tmpDestFolder = new OI.DestinationFolder();

                        tmpDestFolder.ID = tempSubFolder.UniqueId.ToString();
                        tmpDestFolder.InternalName = tempSubFolder.Name;
                        tmpDestFolder.Name = tempSubFolder.Name;
                        tmpDestFolder.Url = tempSubFolder.Url;
                        tmpDestFolder.ServerRelativeUrl = tempSubFolder.ServerRelativeUrl;
                        tmpDestFolder.ParentListID = parentListId;
                        tmpDestFolder.ItemID = tempSubFolder.Item.ID;
                        tmpDestFolder.Available = true;

                        AddSubFolder(tmpDestFolder, tempSubFolder.SubFolders, parentListId, currentUser);

                        parentFolder.SubFolders.Add(tmpDestFolder);
                    }
                }
            }
        }

        private void UpdateDestinationFolderInfo(SPList list, List<OI.DestinationFolder> folders)
        {
            SPFolder spFolder;
            foreach (OI.DestinationFolder tmpFolder in folders)
            {
                spFolder = null;
                try
                {
                    spFolder = list.GetItemById(tmpFolder.ItemID).Folder;
                }
                catch (Exception)
                {
                }
                if (spFolder != null && spFolder.Item!=null)
                {
                    tmpFolder.Name = spFolder.Name;
                    tmpFolder.Available = true;

                    if (tmpFolder.SubFolders != null && tmpFolder.SubFolders.Count > 0)
                    {
                        UpdateDestinationFolderInfo(list, tmpFolder.SubFolders);
                    }
                }
                else
                {
                    tmpFolder.Available = false;
                }
            }
        }

        /// <summary>
        /// Works in two steps. First, the identity behind the list object, which is the system
        /// account inside the callers' delegates, must be able to enumerate permissions. Then the
        /// given user must hold both AddListItems and EditListItems.
        /// </summary>
        private bool DoesUserHavePermissions(SPUser user, SPList list)
        {
            bool result = false;

            if (list.DoesUserHavePermissions(SPBasePermissions.EnumeratePermissions))
            {
                result = list.DoesUserHavePermissions(user, SPBasePermissions.AddListItems | SPBasePermissions.EditListItems);
            }

            return result;
        }

        /// <summary>
        /// Applies the same two steps to an item. For a draft item the list's draft visibility
        /// decides. Approver accepts add, edit and approve rights together, or the user being the
        /// author. Author and any unlisted value need add and edit, and Reader always passes.
        /// Published items need add and edit.
        /// </summary>
        private bool DoesUserHavePermissions(SPUser user, SPListItem item)
        {
            bool result = false;

            if (item.DoesUserHavePermissions(SPBasePermissions.EnumeratePermissions))
            {
                if (item.Level == SPFileLevel.Draft)
                {
                    switch (item.ParentList.DraftVersionVisibility)
                    {
                        case DraftVisibilityType.Approver:
                            // The author test is a substring match on the Author value, whose text
                            // has the form "<ID>;#<display name>", so both the user's ID and name
                            // must appear in it.
                            result = item.DoesUserHavePermissions(user, SPBasePermissions.AddListItems | SPBasePermissions.EditListItems | SPBasePermissions.ApproveItems) ||
                                     ((item["Author"].ToString().Contains(user.ID.ToString())) && (item["Author"].ToString().Contains(user.Name)));
                            break;
                        case DraftVisibilityType.Author:
                            result = item.DoesUserHavePermissions(user, SPBasePermissions.AddListItems | SPBasePermissions.EditListItems);
                            break;
                        case DraftVisibilityType.Reader:
                            result = true;
                            break;
                        default:
                            result = item.DoesUserHavePermissions(user, SPBasePermissions.AddListItems | SPBasePermissions.EditListItems);
                            break;
                    }
                }
                else
                {
                    result = item.DoesUserHavePermissions(user, SPBasePermissions.AddListItems | SPBasePermissions.EditListItems);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns true when the user's login name resolves in the site's SiteUsers. The indexer
        /// throws for an unknown login, which lands in the catch and leaves false. The opened web
        /// is always disposed.
        /// </summary>
        private bool DoesUserExist(SPUser user, SPSite site)
        {
            bool result = false;

            SPWeb userWeb = null;

            try
            {
                userWeb = site.OpenWeb();
                SPUserCollection tmpUsers = userWeb.SiteUsers;

                SPUser tmpUser = tmpUsers[user.LoginName];
                result = true;
            }
            catch (Exception)
            {
            }
            finally
            {
                if (userWeb != null)
                {
                    userWeb.Dispose();
                }
            }
            return result;
        }

        private bool DoesUserExist()
        {
            bool isExistingUser = false;

            SPUser currentUser = SPContext.Current.Web.CurrentUser;
            if (currentUser != null)
            {
                SPUserToken currentUserToken = currentUser.UserToken;

                SecurityUtility.RunWithSystemAccountPrivileges(SPContext.Current.Site, delegate(SPSite delegateSite)
                {
                    SPWebServiceCollection col = new SPWebServiceCollection(delegateSite.WebApplication.Farm);
                    foreach (SPWebService webService in col)
                    {
                        //current site collection has been found.
                        if (isExistingUser)
                        {
                            break;
                        }

                        foreach (SPWebApplication webApp in webService.WebApplications)
                        {
                            //current site collection has been found.
                            if (isExistingUser)
                            {
                                break;
                            }

                            if (!webApp.IsAdministrationWebApplication)
                            {
                                try
                                {
                                    foreach (SPSite site in webApp.Sites)
                                    {
                                        try
                                        {
                                            using (SPSite delegateSite1 = new SPSite(site.ID, currentUserToken))
                                            {
                                                if (DoesUserExist(currentUser, delegateSite1))
                                                {
                                                    isExistingUser = true;
                                                    break;
                                                }
                                            }
                                        }
                                        finally
                                        {
                                            if (site != null)
                                            {
                                                site.Dispose();
                                            }
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                });
            }

            return isExistingUser;
        }

        /// <summary>
        /// Replaces the host text of targetUrl with sourceUrl's host by plain string replacement,
        /// keeping targetUrl's scheme and port. Every occurrence of the host text is replaced.
        /// </summary>
        private string ReplaceSiteHost(string sourceUrl, string targetUrl)
        {
            Uri sourceUri = new Uri(sourceUrl);
            Uri targetUri = new Uri(targetUrl);

            return targetUrl.Replace(targetUri.Host, sourceUri.Host);
        }

        /// <summary>
        /// With replacePort the scheme, host and ":port" text are all swapped; without it only the
        /// scheme and host. Uri.Port reports 80 or 443 when no port is written, so for such URLs
        /// the port replacement finds no text and changes nothing.
        /// </summary>
        private string ReplaceSiteHost(string sourceUrl, string targetUrl, bool replacePort)
        {
            string rs = null;
            Uri sourceUri = new Uri(sourceUrl);
            Uri targetUri = new Uri(targetUrl);
            if (replacePort)
            {
                rs = targetUrl.Replace(targetUri.Scheme, sourceUri.Scheme).Replace(targetUri.Host, sourceUri.Host).Replace(":" + targetUri.Port.ToString(), ":" + sourceUri.Port.ToString());
            }
            else
            {
                rs = targetUrl.Replace(targetUri.Scheme, sourceUri.Scheme).Replace(targetUri.Host, sourceUri.Host);
            }
            return rs;
        }

        private string GetIPAddress()
        {
            string IPaddress = string.Empty;

            if (Context.Request.ServerVariables["HTTP_VIA"] != null)
            {
                IPaddress = Context.Request.ServerVariables["HTTP_X_FORWARDED_FOR"].ToString();
            }
            else
            {
                IPaddress = Context.Request.ServerVariables["REMOTE_ADDR"].ToString();
            }

            return IPaddress;
        }

        /// <summary>
        /// Builds the state returned by Test from four parts: the farm ID, an administration URL
        /// read under the system account, the site ID and URL, and the license status. The out
        /// parameter hands the license object to the caller.
        /// </summary>
        private OI.OISiteState GetTestResult(out LicenseUtilityEx li)
        {
            SPSite site = SPContext.Current.Site;
            string farmID = string.Empty;
            string farmUrl = string.Empty;

            SecurityUtility.RunWithSystemAccountPrivileges(site, delegate(SPSite impersonationSite)
            {
                farmID = impersonationSite.WebApplication.Farm.Id.ToString();
                // On the administration application itself the current site URL is used; otherwise
                // the method takes the default-zone incoming URL of the local administration
                // application.
                if (impersonationSite.WebApplication.IsAdministrationWebApplication)
                {
                    farmUrl = impersonationSite.Url;
                }
                else
                {
                    farmUrl = SPAdministrationWebApplication.Local.AlternateUrls.GetResponseUrl(SPUrlZone.Default).IncomingUrl;
                }
            });

            if (!string.IsNullOrEmpty(farmUrl))
            {
                // The administration URL takes the current site's host while keeping its own
                // scheme and port.
                farmUrl = ReplaceSiteHost(site.Url, farmUrl);
            }

            LicenseUtilityEx lic = ProjectGlobal.GetLicenseUtilityEx(SPContext.Current.Site);

            OI.LicenseStatus ls = new OI.LicenseStatus();
            // The category comes from the installed license and is overridden to Trial for trial
            // licenses.
            ls.Category = ProjectGlobal.ToLicenseCategory(lic.License.LicenseCategory);
            if (lic.TrialLicense)
            {
                ls.Category = OI.LicenseCategory.Trial;
            }
            ls.LicenseValid = lic.LicenseValid;
            ls.AllowDays = lic.TrialAllowDays;
            // ExpireDate is counted from the moment of this request; for example, 10 allowed days
            // give now plus 10 days.
            ls.ExpireDate = DateTime.Now.AddDays(lic.TrialAllowDays);

            OI.OISiteState rs = new OI.OISiteState();
            rs.FarmID = farmID;
            rs.FarmUrl = farmUrl;

            rs.SiteID = site.ID.ToString();
            rs.SiteUrl = site.Url;

            rs.LicenseStatus = ls;

            li = lic;

            return rs;
        }

        /// <summary>
        /// Raises a server fault whose detail holds one element named after the web method, with an
        /// ErrorType attribute, e.g. GetDocumentStates with ErrorType NoPermission. The actor is
        /// the current site URL, or empty when there is no context. Callers rely on this method
        /// never returning.
        /// </summary>
        private void ThrowSoapException(OI.OIWebMethod webMethodName, OI.SoapExceptionErrorType errorType)
        {
            XmlDocument doc = new XmlDocument();
            XmlNode node = doc.CreateNode(XmlNodeType.Element, SoapException.DetailElementName.Name, SoapException.DetailElementName.Namespace);
            XmlElement details = doc.CreateElement(webMethodName.ToString());

            details.SetAttribute("ErrorType", errorType.ToString());

            node.AppendChild(details);

            string uri = SPContext.Current == null ? string.Empty : SPContext.Current.Site.Url;
            SoapException ex = new SoapException("Fault occurred", SoapException.ServerFaultCode, uri, node);

            throw ex;
        }

        private void ThrowSoapException(OI.OIWebMethod webMethodName, OI.SoapExceptionErrorType errorType, string customMessage)
        {
            XmlDocument doc = new XmlDocument();
            XmlNode node = doc.CreateNode(XmlNodeType.Element, SoapException.DetailElementName.Name, SoapException.DetailElementName.Namespace);
            XmlElement details = doc.CreateElement(webMethodName.ToString());

            details.SetAttribute("ErrorType", errorType.ToString());

            node.AppendChild(details);

            string uri = SPContext.Current == null ? string.Empty : SPContext.Current.Site.Url;
            SoapException ex = new SoapException(customMessage, SoapException.ServerFaultCode, uri, node);

            throw ex;
        }

        /// <summary>
        /// Lighter check used by GetDestinationFields: the caller must resolve as a user of the
        /// web, and the service feature must be active on the site collection.
        /// </summary>
        private void ValidateUserAndFeature(OI.OIWebMethod webMethodName, string clientCode)
        {
            SPSite site = SPContext.Current.Site;

            //throw SoapExtensions when access denied, so that client can aware of the problem
            //No Login error overriden is not working when the user is not login    
            if (SPContext.Current.Web.CurrentUser == null)
            {
                ThrowSoapException(webMethodName, OI.SoapExceptionErrorType.UserNotFound);
            }

            if (!IsFeatureActivated(site))
            {
                ThrowSoapException(webMethodName, OI.SoapExceptionErrorType.FeatureDeactivated);
            }
        }

        /// <summary>
        /// Ordered check used before reading states or uploading: license, client present in the
        /// client collection, client activated for this farm, known user, active feature. The first
        /// failure throws, so an unlicensed site, for example, reports InvalidLicense even for an
        /// unknown client.
        /// </summary>
        private void ValidateCurrentAccess(OI.OIWebMethod webMethodName, string clientCode)
        {
            SPSite site = SPContext.Current.Site;

            if (!IsLicenseValid(site))
            {
                ThrowSoapException(webMethodName, OI.SoapExceptionErrorType.InvalidLicense);
            }

            if (!DoesClientExist(clientCode, site))
            {
                ThrowSoapException(webMethodName, OI.SoapExceptionErrorType.ClientNotFound);
            }

            if (!IsClientActivated(clientCode, site))
            {
                ThrowSoapException(webMethodName, OI.SoapExceptionErrorType.ClientDeactivated);
            }

            //throw SoapExtensions when access denied, so that client can aware of the problem
            //No Login error overriden is not working when the user is not login    
            if (SPContext.Current.Web.CurrentUser == null)
            {
                ThrowSoapException(webMethodName, OI.SoapExceptionErrorType.UserNotFound);
            }

            if (!IsFeatureActivated(site))
            {
                ThrowSoapException(webMethodName, OI.SoapExceptionErrorType.FeatureDeactivated);
            }
        }

        /// <summary>
        /// Reads the license under the system account; a null license utility counts as invalid.
        /// </summary>
        private bool IsLicenseValid(SPSite site)
        {
            bool result = false;

            SecurityUtility.RunWithSystemAccountPrivileges(site, delegate(SPSite delegateSite)
            {
                LicenseUtilityEx lue = ProjectGlobal.GetLicenseUtility(delegateSite);

                result = ((lue != null) && lue.LicenseValid);
            });

            return result;
        }

        /// <summary>
        /// Looks the code up case-insensitively in the site's client collection, so "ab12" matches
        /// a stored "AB12". A missing collection or no match gives false.
        /// </summary>
        private bool DoesClientExist(string clientCode, SPSite site)
        {
            bool result = false;

            SecurityUtility.RunWithSystemAccountPrivileges(site, delegate(SPSite delegateSite)
            {
                OI.ClientCollection cc = ProjectGlobal.GetClientCollection(delegateSite);

                if (cc == null)
                {
                    result = false;

                    return;
                }

                if (cc.Clients.Count > 0)
                {
                    foreach (OI.Client myClient in cc.Clients)
                    {
                        if (String.Equals(myClient.ClientCode, clientCode, StringComparison.OrdinalIgnoreCase))
                        {
                            result = true;
                            break;
                        }
                    }
                }
            });

            return result;
        }

        /// <summary>
        /// Finds the client by the same case-insensitive code and reads its license entry for this
        /// farm. The client counts as activated only when that entry is both Available and
        /// Registered. A matching client whose entry fails lets the loop continue, so any passing
        /// match is enough.
        /// </summary>
        private bool IsClientActivated(string clientCode, SPSite site)
        {
            bool result = false;

            SecurityUtility.RunWithSystemAccountPrivileges(site, delegate(SPSite delegateSite)
            {
                OI.ClientCollection cc = ProjectGlobal.GetClientCollection(delegateSite);
                OI.LicenseStatus ls = null;
                if (cc.Clients.Count > 0)
                {
                    foreach (OI.Client mtClient in cc.Clients)
                    {
                        if (String.Equals(mtClient.ClientCode, clientCode, StringComparison.OrdinalIgnoreCase))
                        {
                            ls = mtClient.Licenses.GetCurrent(ProjectGlobal.GetFarmID(site));

                            if (ls.Available && ls.Registered)
                            {
                                result = true;
                                break;
                            }
                        }
                    }
                }
            });

            return result;
        }

        /// <summary>
        /// The feature collection indexer returns null when the feature is not activated on the
        /// site collection, so a non-null entry means active. The check runs under the system
        /// account.
        /// </summary>
        private bool IsFeatureActivated(SPSite site)
        {
            bool result = false;

            SecurityUtility.RunWithSystemAccountPrivileges(site, delegate(SPSite delegateSite)
            {
                result = (null != delegateSite.Features[ProjectGlobal.ServiceFeatureId]);
            });

            return result;
        }
    }
}
