/*
 * RegistrationLogic moves stored client records between the Registered, Unregistered and Blocked
 * statuses through ClientStorageLogic. Register, Unregister and Block first look up the existing
 * record by ClientCode, then decide whether to add it, update it or refuse. They report a refused
 * change or a failed storage write as false. GetClientStatus and GetStorageData run their reads
 * under elevated privileges, and CheckRegisterStatus compares the site's license limit with the
 * current client count before a status change.
 */
using System;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;
using ElriFen.OutlookIntegrationService.Model;

namespace ElriFen.OutlookIntegrationService.BL
{
    /// <summary>
    /// Client register logic.
    /// </summary>
    public class RegistrationLogic
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public RegistrationLogic()
        {
        }

        #region register

        /// <summary>
        /// Register client on server.
        /// </summary>
        /// <param name="clientInfo">client info.</param>
        /// <returns>Register result.</returns>
        public bool Register(ClientInfo clientInfo)
        {
            // The flag starts true and is cleared on a refused change or a failed write, so the
            // caller cannot tell a refusal from a storage failure.
            bool registerResult = true;
            ClientStorageLogic storageLogic = new ClientStorageLogic();

            //Can not register blocked client or registered client.
            ClientInfo client = storageLogic.GetClient(clientInfo.ClientCode);
            // With no stored record, the incoming clientInfo is added as a new client with status
            // Registered.
            if (client == null)
            {
                clientInfo.ClientStatus = ClientStatus.Registered;

                //Add client info.
                if (!storageLogic.AddClient(clientInfo))
                {
                    registerResult = false;
                }
            }
            else if (client.ClientStatus != ClientStatus.Blocked && 
                client.ClientStatus != ClientStatus.Registered)
            {
                // A stored client that is neither Blocked nor Registered, such as an Unregistered
                // one, is registered again by passing the incoming clientInfo, with its status
                // set, to UpdateClient.
                clientInfo.ClientStatus = ClientStatus.Registered;

                //Update client info.
                if (!storageLogic.UpdateClient(clientInfo))
                {
                    registerResult = false;
                }
            }
            else
            {
                // Blocked and already-Registered clients are refused without any storage call.
                registerResult = false;
            }
            return registerResult;
        }

        #endregion

        #region unregister

        /// <summary>
        /// Unregister client.
        /// </summary>
        /// <param name="clientInfo">client info.</param>
        /// <returns>Unregister result.</returns>
        public bool Unregister(ClientInfo clientInfo)
        {
            // The result is false for a missing client, a Blocked or already Unregistered client,
            // or a failed update.
            bool unregisterResult = true;
            ClientStorageLogic storageLogic = new ClientStorageLogic();

            //1. Can not unregister unexited client.
            ClientInfo client = storageLogic.GetClient(clientInfo.ClientCode);
            if (client != null)
            {
                //2. Can not unregister blocked or unregistered client.
                if (client.ClientStatus != ClientStatus.Blocked && client.ClientStatus != ClientStatus.Unregistered)
                {
                    // The status is set on the caller's object, not on the stored copy, and that
                    // object is what UpdateClient receives.
                    clientInfo.ClientStatus = ClientStatus.Unregistered;
                    //3. Update client
                    if (!storageLogic.UpdateClient(clientInfo))
                    {
                        unregisterResult = false;
                    }
                }
                else
                {
                    unregisterResult = false;
                }
            }
            else
            {
                unregisterResult = false;
            }
            return unregisterResult;
        }
        #endregion

        #region block

        /// <summary>
        /// Block client.
        /// </summary>
        /// <param name="clientInfo">client info.</param>
        /// <returns>Block result.</returns>
        public bool Block(ClientInfo clientInfo)
        {
            // Blocking skips only missing or already-Blocked clients, so Registered and
            // Unregistered clients can both be blocked.
            bool blockResult = true;
            ClientStorageLogic storageLogic = new ClientStorageLogic();

            //1. Can not block unexited client.
            ClientInfo client = storageLogic.GetClient(clientInfo.ClientCode);
            if (client != null && client.ClientStatus != ClientStatus.Blocked)
            {
                // As in Unregister, the incoming clientInfo rather than the fetched record is
                // updated and passed on.
                clientInfo.ClientStatus = ClientStatus.Blocked;
                //2. Update client
                if (!storageLogic.UpdateClient(clientInfo))
                {
                    blockResult = false;
                }
            }
            else
            {
                blockResult = false;
            }
            return blockResult;
        }
        #endregion

        #region get client status

        /// <summary>
        /// Get clien status.
        /// </summary>
        /// <param name="clientCode">Client code.</param>
        /// <returns>client status.</returns>
        public ClientStatus GetClientStatus(string clientCode)
        {
            // The delegate captures the local client variable, so the value assigned inside the
            // elevated call is still readable after RunWithElevatedPrivileges returns.
            SPSecurity.CodeToRunElevated readClient = null;

            // run as system account
            {
                ClientStorageLogic storageLogic = new ClientStorageLogic();
                ClientInfo client = null;
                try
                {
                    if (readClient == null)
                    {
                        readClient = delegate()
                        {
                            client = storageLogic.GetClient(clientCode);
                        };
                    }
                    SPSecurity.RunWithElevatedPrivileges(readClient);
                }
                catch (OINoServerConfigException ex)
                {
                    // A missing server configuration is passed on to the caller, while any other
                    // failure during the elevated read is swallowed.
                    throw ex;
                }
                catch (Exception)
                {
                    
                }
                if (client != null)
                {
                    return client.ClientStatus;
                }
            }
            // A missing record and a swallowed read error both end here, so each is reported as
            // Unregistered.
            return ClientStatus.Unregistered;
        }

        #endregion

        #region add

        /// <summary>
        /// Add client.
        /// </summary>
        /// <param name="clientInfo">Client info.</param>
        /// <returns>Add result.</returns>
        public bool AddClient(string clientInfo)
        {
            bool addResult = true;

            return addResult;
        }
        #endregion

        #region update

        /// <summary>
        /// Update client.
        /// </summary>
        /// <param name="clientInfo">Client info.</param>
        /// <returns>Update result.</returns>
        public bool UpdateClient(string clientInfo)
        {
            bool updateResult = true;

            return updateResult;
        }
        #endregion

        #region delet

        /// <summary>
        /// Delete client.
        /// </summary>
        /// <param name="clientInfo">Client info.</param>
        /// <returns>Delete result.</returns>
        public bool RemoveClient(string clientInfo)
        {
            bool deleteResult = true;

            return deleteResult;
        }
        #endregion

        #region get storage data

        /// <summary>
        /// Get storage data.
        /// </summary>
        /// <returns></returns>
        public DataStorageInfo GetStorageData()
        {
            SPSecurity.CodeToRunElevated readPassword = null;

            // run as system account
            {
                // The username and the web URL come straight from the configuration, and only the
                // password read runs with elevated privileges.
                DataStorageInfo data = new DataStorageInfo();
                ClientStorageConfiguration config = ConfigrationLogic.GetConfigData();
                data.username = config.Username;

                try
                {
                    if (readPassword == null)
                    {
                        readPassword = delegate()
                        {
                            // The password is written into data through the captured variable, so
                            // it is set once the elevated call completes.
                            data.password = ConfigrationLogic.GetAccountPassword(config);
                        };
                    }
                    //Use ElriFen SecurityUtility to run with elevated privileges
                    ElriFen.SharePoint.SecurityUtility.RunWithElevatedPrivileges(readPassword);
                }
                catch (Exception ex)
                {
                    // Any failure while reading the password is rethrown with the inner
                    // exception's text added to the message and kept as InnerException.
                    throw new Exception("Error when get account password" + ex.ToString(), ex);
                }
                data.webUrl = config.WebUrl;
                return data;
            }
        }

        #endregion

        #region check register status

        /// <summary>
        /// Check register status.
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public OIServerErrorCode CheckRegisterStatus(SPSite site, string status)
        {
            // NoError is returned unless one of the two license checks below fails.
            OIServerErrorCode errorCode = OIServerErrorCode.NoError;
            // The license details are fetched for the given site on each call.
            ElriFen.License.LicenseUtilityEx licenseInfo = ProjectGlobal.GetLicenseUtilityEx(site);

            long licenseLimite = licenseInfo.License.Amount;
            //check license info 
            if (!licenseInfo.LicenseValid)
            {
                // An invalid license is checked first and takes precedence over the count limit.
                errorCode = OIServerErrorCode.LicenseInvalid;
            }
            else if (!licenseInfo.TrialLicense &&  licenseInfo.ClientCount >= licenseLimite && 
                status == ClientListConfig.StatusChoice_Registered)
            {
                // The limit applies only to a non-trial license when the requested status is the
                // Registered choice; for example, with Amount 10 and ClientCount 10, a
                // registration gets ExceedLicenseNumber, while any other status gets NoError.
                errorCode = OIServerErrorCode.ExceedLicenseNumber;
            }

            return errorCode;
        }

        #endregion

        #region early version support

        /// <summary>
        /// Check whether satification for auto register client.
        /// </summary>
        /// <param name="client">Client info.</param>
        public void CheckAndAutoRegisterClient(ClientInfo client)
        {
            // Unlike Register, this adds the client without looking up an existing record or
            // checking the license, and the result of AddClient is discarded.
            client.ClientStatus = ClientStatus.Registered;
            ClientStorageLogic storageLogic = new ClientStorageLogic();
            storageLogic.AddClient(client);
        }
        #endregion
    }
}
