/*
 * Tests for ClientCollection that build a collection for one farm through AddOrUpdate and then
 * check license counting, replacement and removal, registration and blocking against a licence
 * amount, and client info updates. NewClient and FarmWith share the Farm constant, so every
 * client's license entry matches the collection's FarmID unless a test adds a client for another
 * farm on purpose.
 */
using System;
using ElriFen.OutlookIntegration.Common.Model;
using Xunit;

namespace ElriFen.Tests.Common
{
    public class ClientCollectionTests
    {
        /// <summary>
        /// Parsed into the collection's Guid and also written as each license's FarmID, so both
        /// sides of the farm comparison come from this one string.
        /// </summary>
        const string Farm = "1c7c3a4b-0000-4000-8000-000000000001";

        /// <summary>
        /// Each client gets exactly one license entry, for Farm, with the given Available and
        /// Registered flags.
        /// </summary>
        static Client NewClient(string code, bool available, bool registered)
        {
            Client client = new Client("host-" + code, "127.0.0.1", code, DateTime.Now);
            client.Licenses.Add(new LicenseStatus { FarmID = Farm, Available = available, Registered = registered });
            return client;
        }

        /// <summary>
        /// Clients are added in argument order, and the tests index Clients by that order.
        /// </summary>
        static ClientCollection FarmWith(params Client[] clients)
        {
            ClientCollection collection = new ClientCollection { FarmID = new Guid(Farm) };
            foreach (Client client in clients)
            {
                collection.AddOrUpdate(client);
            }
            return collection;
        }

        [Fact]
        public void LicenseCountCountsOnlyAvailableAndRegisteredClientsOfTheFarm()
        {
            // Only "a" counts: "b" is not registered, "c" is not available, and "other" is
            // registered for a different farm and left unavailable.
            Client other = new Client("x", DateTime.Now);
            other.Licenses.Add(new LicenseStatus { FarmID = "another farm", Registered = true });
            ClientCollection clients = FarmWith(NewClient("a", true, true), NewClient("b", true, false),
                NewClient("c", false, true), other);

            Assert.Equal(1, clients.LicenseCount);
        }

        [Fact]
        public void AddOrUpdateReplacesTheStoredClientAndRemoveTakesItOut()
        {
            ClientCollection clients = FarmWith(NewClient("a", true, false), NewClient("b", true, false));

            // Replacing "a" keeps the count at 2, but the test expects the new "a" at index 1,
            // after "b".
            Assert.True(clients.AddOrUpdate(NewClient("a", true, true)));
            Assert.Equal(2, clients.Count);
            Assert.Equal("a", clients.Clients[1].ClientCode);
            Assert.True(clients.Clients[1].Licenses.Registered);

            Assert.True(clients.Remove("a"));
            Assert.False(clients.Contains("a"));
            Assert.True(clients.Contains("b"));
        }

        [Fact]
        public void RegistrationIsRefusedOnceTheLicenceAmountIsReached()
        {
            ClientCollection clients = FarmWith(NewClient("a", true, true), NewClient("b", true, false));

            // With "a" already registered, registering "b" would make 2 licences against an amount
            // of 1, so it is refused and "b" stays unregistered.
            Assert.False(clients.ChangeClientRegistration("b", true, Farm, 1));
            Assert.False(clients.Clients[1].Licenses.GetCurrent(Farm).Registered);

            Assert.True(clients.ChangeClientRegistration("b", true, Farm, 2));
            Assert.Equal(2, clients.LicenseCount);

            Assert.True(clients.ChangeClientRegistration("a", false, Farm, 2));
            Assert.Equal(1, clients.LicenseCount);
            // An empty collection has no client "a" to change, so the call gives false.
            Assert.False(new ClientCollection().ChangeClientRegistration("a", true, Farm, 5));
        }

        [Fact]
        public void UnblockingKeepsRegisteredClientsWithinTheLimitAndBlockingMarksTheClient()
        {
            ClientCollection clients = FarmWith(NewClient("a", true, true), NewClient("b", false, true),
                NewClient("c", false, false));

            // A registered client would raise the count past the amount; an unregistered one does not.
            Assert.False(clients.ChangeClientStatus("b", true, Farm, 1));
            // After the refusal "b" is still blocked for the farm.
            Assert.True(clients.IsBlockedClient(clients.Clients[1], Farm));
            // Unblocking "c" adds no licence because it is unregistered, so the amount of 1 is not
            // passed.
            Assert.True(clients.ChangeClientStatus("c", true, Farm, 1));
            Assert.False(clients.IsBlockedClient(clients.Clients[2], Farm));

            // Blocking "a" makes it unavailable, so no client is both available and registered and
            // the count drops to 0.
            Assert.True(clients.ChangeClientStatus("a", false, Farm, 1));
            Assert.True(clients.IsBlockedClient(clients.Clients[0], Farm));
            Assert.Equal(0, clients.LicenseCount);
        }

        [Fact]
        public void UpdateClientInfoCopiesHostAndAddressOntoTheStoredClient()
        {
            ClientCollection clients = FarmWith(NewClient("a", true, true));
            Client update = new Client("new-host", "10.0.0.9", "a", DateTime.MinValue);

            // The ref argument is replaced by the stored client, so afterwards it keeps the stored
            // registration but carries the new host name.
            Assert.True(clients.UpdateClientInfo(ref update));
            Assert.Same(clients.Clients[0], update);
            Assert.Equal("new-host", clients.Clients[0].HostName);
            Assert.True(update.Licenses.Registered);

            Client unknown = new Client("h", "ip", "z", DateTime.MinValue);
            // For an unknown code the call gives false, and GetClientInfo hands back the object it
            // was given.
            Assert.False(clients.UpdateClientInfo(ref unknown));
            Assert.Same(unknown, clients.GetClientInfo(unknown));
        }
    }
}
