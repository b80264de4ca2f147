using ElriFen.OutlookIntegration.Model;
using ElriFen.OutlookIntegration.UI;
using System;
using System.Collections.Generic;

namespace ElriFen.OutlookIntegration.BL
{
    /// <summary>
    /// Manager licens status
    /// </summary>
    public class ClientLicenseManager
    {
        #region Fields

        /// <summary>
        /// Current client information contains computer name and client code
        /// </summary>
        private ClientInfo m_clientInfo;

        /// <summary>
        /// Synchronization client info
        /// </summary>
        private readonly object syncClientInfo = new object();

        /// <summary>
        /// Synchronization 
        /// </summary>
        private readonly object syncLock = new object();

        /// <summary>
        /// Store license status for each farm
        /// </summary>
        private Dictionary<string, ClientStatus> statusDictionary = new Dictionary<string, ClientStatus>();

        /// <summary>
        /// Store server message for each farm
        /// </summary>
        private readonly Dictionary<string, string> statusMessage = new Dictionary<string, string>();

        /// <summary>
        /// Store managed account for each farm
        /// </summary>
        private readonly Dictionary<string, DataStorageInfo> managedAccountDictionary = new Dictionary<string, DataStorageInfo>();

        #endregion Fields

        #region Properties

        /// <summary>
        /// Get current client information
        /// </summary>
        public ClientInfo ClientInfo
        {
            get
            {
                //Code review, Don't change  m_clientInfo two times
                if (m_clientInfo == null)
                {
                    // Double-checked lock so the computer name and client code are read once and
                    // the instance is assigned only once.
                    lock (syncClientInfo)
                    {
                        if (m_clientInfo == null)
                        {
                            String computerName = OIUtility.GetComputerName();
                            String clientCode = OIUtility.GetClientCode();
                            m_clientInfo = new ClientInfo { ComputerName = computerName, ClientCode = clientCode };
                        }
                    }
                }
                return m_clientInfo;
            }
        }

        /// <summary>
        /// Store license status for current client
        /// </summary>
        private Dictionary<string, ClientStatus> ConnectionRegisterStatus
        {
            // The lock only guards reading the reference; callers then use the dictionary outside
            // the lock.
            get { lock (syncLock) { return statusDictionary; } }
        }

        #endregion Properties

        #region Operations

        /// <summary>
        /// Add the managed account to managedAccountDictionary
        /// </summary>
        /// <param name="farmId"></param>
        /// <returns></returns>
        public void AddManagedAccount(string farmId, DataStorageInfo data)
        {
            if (!string.IsNullOrEmpty(farmId))
            {
                // The first account added for a farm is kept; later calls with the same farm id do
                // nothing.
                if (!this.managedAccountDictionary.ContainsKey(farmId))
                {
                    this.managedAccountDictionary[farmId] = data;
                }
            }
        }
        
        /// <summary>
        /// Get the managed account if it added
        /// </summary>
        /// <param name="farmId"></param>
        /// <returns></returns>
        public DataStorageInfo GetManagedAccount(string farmId)
        {
            if (!string.IsNullOrEmpty(farmId) && this.managedAccountDictionary.ContainsKey(farmId))
            {
                return this.managedAccountDictionary[farmId];
            }
            return null;
        }

        
        /// <summary>
        /// Checking registeration for all connection
        /// </summary>
        public void CheckLicenseForAllConnections()
        {
            if (ClientContext.Current.OISettings != null)
            {
                // One check at a time: the start-up check's thread and the uploads' checks share
                // the status tables.
                lock (syncLock)
                {
                    // Clearing first forces every connection to be checked again instead of reusing
                    // cached results.
                    Clear();
                    foreach (SiteSettings connection in ClientContext.Current.OISettings.SiteConnections)
                    {
                        CheckLicenseForConnection(connection);
                    }
                }
            }
        }

        /// <summary>
        /// Checking registeration for a connection
        /// </summary>
        public void CheckLicenseForConnection(SiteSettings connection)
        {
            RegistrationLogic licenseMger = new RegistrationLogic();
            string message = string.Empty;
            ClientStatus result = ClientStatus.Initial;

            // Without a farm id it is fetched from the server; the license check runs even when
            // that lookup returns nothing.
            if (string.IsNullOrEmpty(connection.FarmId))
            {
                connection.FarmId = licenseMger.GetFarmId(connection);

                if (!string.IsNullOrEmpty(connection.FarmId))
                {
                    ConfigurationLogic logic = new ConfigurationLogic();
                    // A newly found farm id is saved to settings and the settings reloaded, so
                    // later runs skip the lookup.
                    logic.SaveOrUpdateSettings(ClientContext.Current.OISettings);
                    ClientContext.Current.ReloadOISettings();
                }

                result = licenseMger.CheckLicense(connection, ClientContext.Current.ClientInfo, out message);
            }
            else if (!this.ConnectionRegisterStatus.ContainsKey(connection.FarmId)
                    || (this.ConnectionRegisterStatus.ContainsKey(connection.FarmId) && this.ConnectionRegisterStatus[connection.FarmId] == ClientStatus.Error))
            {
                result = licenseMger.CheckLicense(connection, ClientContext.Current.ClientInfo, out message);
            }

            // A result is stored only for a known farm that has no entry yet or whose entry is
            // Error, so a successful status is never overwritten here.
            if ((!string.IsNullOrEmpty(connection.FarmId) && !this.ConnectionRegisterStatus.ContainsKey(connection.FarmId))
                || (this.ConnectionRegisterStatus.ContainsKey(connection.FarmId) && this.ConnectionRegisterStatus[connection.FarmId] == ClientStatus.Error))
            {
                this.ConnectionRegisterStatus[connection.FarmId] = result;
                this.statusMessage[connection.FarmId] = message;
            }
        }

        /// <summary>
        /// Get client register information for a connection
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public ClientStatus GetConnectionRegisterStatus(SiteSettings connection)
        {
            RegistrationLogic licenseMger = new RegistrationLogic();
            string message = string.Empty;

            // A missing farm id is looked up but not saved to settings, unlike
            // CheckLicenseForConnection.
            if (string.IsNullOrEmpty(connection.FarmId))
            {
                connection.FarmId = licenseMger.GetFarmId(connection);
            }

            if (string.IsNullOrEmpty(connection.FarmId))
            {
                // Error is returned without checking or caching anything when no farm id can be
                // obtained.
                return ClientStatus.Error;
            }

            lock (syncLock)
            {
                // After this call a farm with a valid id has a cached status unless it was skipped as
                // already cached.
                CheckLicenseForConnection(connection);

                return GetClientStatus(connection.FarmId);
            }
        }

        /// <summary>
        /// Get license information for a connection
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public ClientStatus GetConnectionClientStatus(SiteSettings connection)
        {
            if (string.IsNullOrEmpty(connection.FarmId))
            {
                CheckLicenseForConnection(connection);
            }
            // The indexer throws KeyNotFoundException if the farm id is still empty or no status
            // was stored for it; GetClientStatus returns Error instead.
            return ConnectionRegisterStatus[connection.FarmId];
        }

        /// <summary>
        /// Get server response message for specific farm
        /// </summary>
        /// <param name="farmId"></param>
        /// <returns></returns>
        public string GetServerMessage(string farmId)
        {
            if (!string.IsNullOrEmpty(farmId) && this.statusMessage.ContainsKey(farmId))
            {
                return this.statusMessage[farmId];
            }
            return string.Empty;
        }

        /// <summary>
        /// Set the client status based on the farmId
        /// </summary>
        /// <param name="farmId"></param>
        /// <param name="clientStatus"></param>
        public void SetClientStatus(string farmId, ClientStatus clientStatus)
        {
            // Overwrites any cached status, including ones the check logic would keep.
            ConnectionRegisterStatus[farmId] = clientStatus;
        }

        /// <summary>
        ///  Get the client status based on the farmId
        /// </summary>
        /// <param name="farmId"></param>
        /// <returns></returns>
        public ClientStatus GetClientStatus(string farmId)
        {
            if (!string.IsNullOrEmpty(farmId) && ConnectionRegisterStatus.ContainsKey(farmId))
            {
                return ConnectionRegisterStatus[farmId];
            }
            // Unknown or empty farm ids are reported as Error, which also makes
            // CheckLicenseForConnection check them again.
            return ClientStatus.Error;
        }

        #endregion Operations

        private void Clear()
        {
            // Messages and managed accounts are cleared with the statuses so no farm keeps stale
            // data from an earlier check.
            this.ConnectionRegisterStatus.Clear();
            this.statusMessage.Clear();
            this.managedAccountDictionary.Clear();
        }
    }
}
