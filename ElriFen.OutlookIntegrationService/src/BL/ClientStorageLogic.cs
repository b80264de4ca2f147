using System;
using Microsoft.SharePoint;
using ElriFen.OutlookIntegrationService.Model;

namespace ElriFen.OutlookIntegrationService.BL
{
    /// <summary>
    /// Client records in the configured client list ("Client Manifest Database"): one item per client code.
    /// </summary>
    public class ClientStorageLogic
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ClientStorageLogic()
        {
        }

        #region public methods

        /// <summary>
        /// Gets the client with the code, or null when the list has none.
        /// </summary>
        public ClientInfo GetClient(string clientCode)
        {
            ClientInfo client = null;
            ClientStorageConfiguration config = GetConfig();
            using (SPSite site = new SPSite(config.SiteCollectionId))
            {
                using (SPWeb web = site.OpenWeb(config.WebId))
                {
                    SPListItem item = FindClientItem(web.Lists[config.ListId], config, clientCode);
                    if (item != null)
                    {
                        client = new ClientInfo();
                        client.ComputerName = Convert.ToString(item[config.ComputerNameInternalName]);
                        client.ClientCode = Convert.ToString(item[config.ClientCodeInternalName]);
                        client.ClientStatus = ToClientStatus(Convert.ToString(item[config.StatusInternalName]));
                    }
                }
            }
            return client;
        }

        /// <summary>
        /// Adds the client, or updates its computer name and status when its code is already in the list.
        /// </summary>
        /// <returns>false when the list refused the write.</returns>
        public bool AddClient(ClientInfo clientInfo)
        {
            return SaveClient(clientInfo, true);
        }

        /// <summary>
        /// Updates the computer name and status of an existing client.
        /// </summary>
        /// <returns>false when the client is not in the list or the list refused the write.</returns>
        public bool UpdateClient(ClientInfo clientInfo)
        {
            return SaveClient(clientInfo, false);
        }

        /// <summary>
        /// Updates the computer name of the client with this code, if it is in the list.
        /// </summary>
        public void UpdateComputerName(ClientInfo clientInfo)
        {
            ClientStorageConfiguration config = GetConfig();
            using (SPSite site = new SPSite(config.SiteCollectionId))
            {
                using (SPWeb web = site.OpenWeb(config.WebId))
                {
                    SPListItem item = FindClientItem(web.Lists[config.ListId], config, clientInfo.ClientCode);
                    if (item != null)
                    {
                        item[config.ComputerNameInternalName] = clientInfo.ComputerName;
                        item.Update();
                    }
                }
            }
        }

        #endregion

        #region private methods

        private bool SaveClient(ClientInfo clientInfo, bool addWhenMissing)
        {
            ClientStorageConfiguration config = GetConfig();
            using (SPSite site = new SPSite(config.SiteCollectionId))
            {
                using (SPWeb web = site.OpenWeb(config.WebId))
                {
                    SPList list = web.Lists[config.ListId];
                    SPListItem item = FindClientItem(list, config, clientInfo.ClientCode);
                    if (item == null)
                    {
                        if (!addWhenMissing)
                        {
                            return false;
                        }
                        item = list.Items.Add();
                        item[config.ClientCodeInternalName] = clientInfo.ClientCode;
                    }
                    item[config.ComputerNameInternalName] = clientInfo.ComputerName;
                    item[config.StatusInternalName] = ToStatusChoice(clientInfo.ClientStatus);
                    try
                    {
                        item.Update();
                    }
                    catch (SPException)
                    {
                        // The list's receiver cancelled the write (licence).
                        return false;
                    }
                }
            }
            return true;
        }

        private static ClientStorageConfiguration GetConfig()
        {
            ClientStorageConfiguration config = ConfigrationLogic.GetConfigData();
            if (config == null)
            {
                throw new OINoServerConfigException("No Server Configuration.");
            }
            return config;
        }

        private static SPListItem FindClientItem(SPList list, ClientStorageConfiguration config, string clientCode)
        {
            foreach (SPListItem item in list.Items)
            {
                if (string.Equals(Convert.ToString(item[config.ClientCodeInternalName]), clientCode, StringComparison.OrdinalIgnoreCase))
                {
                    return item;
                }
            }
            return null;
        }

        private static string ToStatusChoice(ClientStatus status)
        {
            switch (status)
            {
                case ClientStatus.Registered:
                    return ClientListConfig.StatusChoice_Registered;
                case ClientStatus.Blocked:
                    return ClientListConfig.StatusChoice_Blocked;
                default:
                    return ClientListConfig.StatusChoice_Unregistered;
            }
        }

        private static ClientStatus ToClientStatus(string statusChoice)
        {
            if (statusChoice == ClientListConfig.StatusChoice_Registered)
            {
                return ClientStatus.Registered;
            }
            if (statusChoice == ClientListConfig.StatusChoice_Blocked)
            {
                return ClientStatus.Blocked;
            }
            return ClientStatus.Unregistered;
        }

        #endregion
    }
}
