/*
 * Holds a client's host name, IP and MAC addresses, client code, login name, registration date and
 * licenses, and is marked serializable. The three constructors set none, two or four of these
 * fields and leave the rest at their initial values.
 */
namespace ElriFen.OutlookIntegration.Common.Model
{
    using System;

    [Serializable]
    public class Client
    {
        private string hostName;
        private string ip;
        private string macAddress;
        private string clientCode;
        private string loginName;
        /// <summary>
        /// Starts at DateTime.MinValue, so a client built with the parameterless constructor keeps
        /// that value until RegisterDate is set.
        /// </summary>
        private DateTime registerDate = DateTime.MinValue;
        private ClientStatus status;
        /// <summary>
        /// Created with the object, so Licenses is non-null on a new client, though the setter can
        /// still replace it with null.
        /// </summary>
        private LicenseStatusCollection licenses = new LicenseStatusCollection();

        public Client()
        {
        }

        public Client(string clientCode, DateTime registerDate)
        {
            this.clientCode = clientCode;
            this.registerDate = registerDate;
        }

        /// <summary>
        /// MAC address and login name stay null here and must be set through their properties.
        /// </summary>
        public Client(string hostName, string ip, string clientCode, DateTime registerDate)
        {
            this.hostName = hostName;
            this.ip = ip;
            this.clientCode = clientCode;
            this.registerDate = registerDate;
        }

        public string HostName
        {
            get { return this.hostName; }
            set { this.hostName = value; }
        }

        public string IP
        {
            get { return this.ip; }
            set { this.ip = value; }
        }

        public string MacAddress
        {
            get { return this.macAddress; }
            set { this.macAddress = value; }
        }

        public string ClientCode
        {
            get { return this.clientCode; }
            set { this.clientCode = value; }
        }

        public string LoginName
        {
            get { return this.loginName; }
            set { this.loginName = value; }
        }

        public DateTime RegisterDate
        {
            get { return this.registerDate; }
            set { this.registerDate = value; }
        }

        public LicenseStatusCollection Licenses
        {
            get { return this.licenses; }
            set { this.licenses = value; }
        }
    }
}
