/*
 * Keeps the clients of one farm and decides whether a client may be enabled or registered against
 * a licence amount. Throughout, clients are matched by ClientCode with case-sensitive ordinal
 * string equality. Each client's state for a farm comes from its Licenses collection through
 * GetCurrent with a farm ID string. LicenseCount is recomputed on every read by walking the list.
 * ChangeClientStatus and ChangeClientRegistration compare that count with the caller's
 * licenceAmount before flipping the Available or Registered flag of the first matching client.
 * Add, Remove and the update path report their result by calling Contains after changing the list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ElriFen.OutlookIntegration.Common.Model
{
    [Serializable]
    public class ClientCollection
    {
        /// <summary>
        /// LicenseCount passes the ToString of this Guid, in hyphenated form, to GetCurrent as the
        /// farm key; the status and registration methods take the farm ID as a string argument
        /// instead.
        /// </summary>
        private Guid farmId;
        private Guid featureId;
        private String licenseCode = String.Empty;
        /// <summary>
        /// Add(String) does not prevent two entries with the same ClientCode; lookups and removals
        /// act only on the first match.
        /// </summary>
        List<Client> clients = new List<Client>();

        public ClientCollection()
        {}

        public Guid FarmID
        {
            get { return farmId; }
            set { farmId = value; }
        }

        public Guid FeatureID
        {
            get { return featureId; }
            set { featureId = value; }
        }

        /// <summary>
        /// LicenseCount is the number of clients whose license is available and registered.
        /// </summary>
        public Int32 LicenseCount
        {
            // Counts the clients whose license for this farm exists and is both Available and
            // Registered, and skips clients with no entry for the farm. Example: one client
            // available and registered, one available but unregistered, one with no license for
            // the farm, giving 1.
            get
            {
                Int32 licenseCount = 0;

                foreach (Client client in clients)
                {
                    LicenseStatus licenseStatus = client.Licenses.GetCurrent(this.farmId.ToString());

                    if (licenseStatus != null && licenseStatus.Available == true && licenseStatus.Registered == true)
                    {
                        licenseCount++;
                    }
                }

                return licenseCount;
            }
        }

        public Int32 Count
        {
            get { return clients.Count; }
        }

        /// <summary>
        /// Represents the license code.
        /// </summary>
        public string LicenseCode
        {
            get { return licenseCode; }
            set { licenseCode = value; }
        }

        public List<Client> Clients
        {
            get { return clients; }
            set { clients = value; }
        }

        /// <summary>
        /// True when any client has exactly this ClientCode; the Count check only skips the loop
        /// when the list is empty.
        /// </summary>
        public Boolean Contains(String clientCode)
        {
            Boolean flag = false;
            if (Count>0)
            {
                foreach (Client client in Clients)
                {
                    if (client.ClientCode == clientCode)
                    {
                        flag = true;
                        break;
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// Matches by ClientCode alone, so every other field of the argument is ignored.
        /// </summary>
        public Boolean Contains(Client client)
        {
            Boolean flag = false;
            if (Count > 0)
            {
                foreach (Client c in Clients)
                {
                    if (c.ClientCode == client.ClientCode)
                    {
                        flag = true;
                        break;
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// Appends a new Client stamped with DateTime.Now without checking for the code first. The
        /// result is read back through Contains, so an existing code gets a second entry and the
        /// call still returns true.
        /// </summary>
        public Boolean Add(String clientCode)
        {
            Boolean flag = false;
            Clients.Add(new Client(clientCode, DateTime.Now));
            if (Contains(clientCode))
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// A stored client with the same code is replaced through Update, which removes it and
        /// appends the argument, so the replacement moves to the end; otherwise the argument is
        /// appended.
        /// </summary>
        public Boolean AddOrUpdate(Client client)
        {
            Boolean flag = false;
            if (Contains(client))
            {
                flag = Update(client);
            }
            else
            {
                flag = Add(client);
            }
            return flag;
        }

        /// <summary>
        /// Removes the first client with this code. Returns true when no client with the code
        /// remains, which includes the case where none existed, and false when a duplicate is still
        /// present.
        /// </summary>
        public Boolean Remove(String clientCode)
        {
            Boolean flag = true;
            Int32 loop = Count;
            for (Int32 i = 0; i < loop; i++)
            {
                if (Clients[i].ClientCode == clientCode)
                {
                    // The break ends the loop right after the removal, before the index can reach
                    // the captured pre-removal count.
                    Clients.Remove(Clients[i]);
                    break;
                }
            }
            if (Contains(clientCode))
            {
                flag = false;
            }
            return flag;
        }

        public Boolean Remove(Client client)
        {
            Boolean flag = true;
            foreach (Client c in clients)
            {
                if (c.ClientCode == client.ClientCode)
                {
                    // The break right after Remove is required, because continuing a foreach over
                    // a list it has just changed throws InvalidOperationException.
                    Clients.Remove(c);
                    break;
                }
            }
            if (Contains(client))
            {
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// Returns the stored client whose ClientCode matches, or the argument itself when none
        /// does, so the result alone does not show whether a match was found.
        /// </summary>
        public Client GetClientInfo(Client client)
        {
            Int32 loop = Count;
            if (loop > 0)
            {
                for (Int32 i = 0; i < loop; i++)
                {
                    if (Clients[i].ClientCode == client.ClientCode)
                    {
                        client = Clients[i];
                        break;
                    }
                }
            }
            return client;
        }

        /// <summary>
        /// Copies IP and HostName from the argument into the first stored client with the same
        /// code. It then points the caller's reference at the stored instance, so later changes
        /// made through that reference affect the collection. Returns false and leaves the
        /// reference untouched when no code matches.
        /// </summary>
        public Boolean UpdateClientInfo(ref Client client)
        {
            Boolean flag = false;
            Int32 loop = Count;
            if (loop > 0)
            {
                for (Int32 i = 0; i < loop; i++)
                {
                    if (Clients[i].ClientCode == client.ClientCode)
                    {
                        Clients[i].IP = client.IP;
                        Clients[i].HostName = client.HostName;
                        client = Clients[i];//update the Client
                        flag = true;
                        break;
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// Sets Available on clientCode's license for farmID to active only when the licence count
        /// allows it, and returns whether that happened. With an empty collection nothing changes
        /// and the result is false.
        /// </summary>
        public Boolean ChangeClientStatus(String clientCode, bool active, string farmID, int licenseAmount)
        {
            Int32 loop = Count;
            bool isChange = false;
            if (loop > 0)
            {
                // Determine whether the status of a clientCode is changed from disabled to enabled.
                if (active)
                {
                    // Example with licenseAmount 5: enabling a registered client needs
                    // LicenseCount below 5, because once enabled it counts too, so 4 passes and 5
                    // fails. An unregistered client is not counted by LicenseCount even when
                    // available, so a count of 5 still passes for it.
                    bool isRegistered = IsClientRegistered(clientCode, farmID);
                    if (isRegistered)
                    {
                        // The clientCode is the registered client.
                        // Comparing the numbers of enabled and registered clients with the licence amount.
                        if (LicenseCount < licenseAmount)
                        {
                            // The number of enabled and registered clients is less than the licence amount.
                            isChange = true;
                        }
                    }
                    else
                    {
                        // The clientCode is the only unregistered client.
                        // Comparing the numbers of enabled and registered clients with the licence amount.
                        if (LicenseCount <= licenseAmount)
                        {
                            // The number of enabled and registered clients is less than or equals the licence amount.
                            isChange = true;
                        }
                    }
                }
                else
                {
                    // Determine whether the status of a clientCode is changed from enabled to disabled.
                    if (LicenseCount <= licenseAmount)
                    {
                        // The number of enabled and registered clients is less than or equals the licence amount.
                        isChange = true;
                    }
                }
            }
            if (isChange)
            {
                // Acts on the first client with clientCode and reads its license through the
                // farmID argument, not through this collection's FarmID.
                foreach (Client client in clients)
                {
                    if (client.ClientCode == clientCode)
                    {
                        client.Licenses.GetCurrent(farmID).Available = active;
                        break;
                    }
                }
            }
            return isChange;
        }

        /// <summary>
        /// Returns the Registered flag of the first client with this code for farmID, or false when
        /// the code is absent.
        /// </summary>
        private bool IsClientRegistered(string clientCode, string farmID)
        {
            bool isRegistered = false;
            foreach (Client client in clients)
            {
                if (client.ClientCode == clientCode)
                {
                    isRegistered = client.Licenses.GetCurrent(farmID).Registered;
                    break;
                }
            }
            return isRegistered;
        }

        /// <summary>
        /// Uses the same count gate as ChangeClientStatus without splitting on registration state:
        /// registering needs LicenseCount below licenseAmount, and unregistering needs it at or
        /// below. Example with licenseAmount 2 and LicenseCount 2: registering is refused and
        /// unregistering goes ahead. The result reflects only the count check, so it is true even
        /// when no client carries a license for farmID.
        /// </summary>
        public Boolean ChangeClientRegistration(String clientCode, Boolean registered, string farmID, int licenseAmount)
        {
            Int32 loop = Count;
            bool isChange = false;
            if (loop > 0)
            {
                // Determine whether the registration of a clientCode is changed from unregistered to registered.
                if (registered == true)
                {
                    // Comparing the numbers of enabled and registered clients with the licence amount.
                    if (LicenseCount < licenseAmount)
                    {
                        // The number of enabled and registered clients is less than the licence amount.
                        isChange = true;
                    }
                }
                else
                {
                    // Comparing the numbers of enabled and registered clients with the licence amount.
                    if (LicenseCount <= licenseAmount)
                    {
                        // The number of enabled and registered clients is less than or equals the licence amount.
                        isChange = true;
                    }
                }
            }
            if (isChange)
            {
                foreach (Client client in clients)
                {
                    if (client.ClientCode == clientCode && client.Licenses.GetCurrent(farmID) != null)
                    {
                        client.Licenses.GetCurrent(farmID).Registered = registered;
                        break;
                    }
                }
            }
            return isChange;
        }

        /// <summary>
        /// Empties the client list in place; FarmID, FeatureID and LicenseCode keep their values.
        /// </summary>
        public void ClearAll()
        {
            Clients.Clear();
        }

        /// <summary>
        /// Appends without a duplicate check. The Contains check that follows finds the just-added
        /// client by its own ClientCode, so it is true after every append.
        /// </summary>
        private Boolean Add(Client client)
        {
            Boolean flag = false;
            clients.Add(client);
            if (Contains(client))
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// Appends the argument only when Remove reports that no client with its code is left. The
        /// replacement therefore always lands last in the list.
        /// </summary>
        private Boolean Update(Client client)
        {
            Boolean flag = false;
            if (Remove(client))
            {
                clients.Add(client);
                if (Contains(client))
                {
                    flag = true;
                }
            }
            return flag;
        }

        /// <summary>
        /// After finding a stored client with the same ClientCode, returns the negation of
        /// Available read from the passed-in client's own license for farmID. Returns false when no
        /// stored client matches or when the passed client has no license for the farm.
        /// </summary>
        public Boolean IsBlockedClient(Client client, string farmID)
        {
            bool isBlockedClient = false;
            foreach (Client localClient in clients)
            {
                if (client.ClientCode == localClient.ClientCode &&
                    client.Licenses.GetCurrent(farmID) != null)
                {
                    isBlockedClient = !client.Licenses.GetCurrent(farmID).Available;
                    break;
                }
            }
            return isBlockedClient;
        }
    }
}
