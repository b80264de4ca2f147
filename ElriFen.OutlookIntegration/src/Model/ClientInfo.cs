/*
 * Carries a client's computer name, client code and ClientStatus as plain get/set properties over
 * private fields, with no validation, and is marked Serializable so serialization that requires
 * that attribute accepts it.
 */
using System;

namespace ElriFen.OutlookIntegration.Model
{
    /// <summary>
    /// Configuration folder and client status
    /// </summary>
    [Serializable]
    public class ClientInfo
    {
        /// <summary>
        /// Leaves every field at its default, so a new instance has null strings and the zero value
        /// of ClientStatus until they are set.
        /// </summary>
        public ClientInfo()
        { }

        private string _computerName;
        /// <summary>
        /// Computer name
        /// </summary>
        public string ComputerName
        {
            get { return _computerName; }
            set { _computerName = value; }
        }
        private string _clientCode;
        /// <summary>
        /// Client code
        /// </summary>
        public string ClientCode
        {
            get 
            { 
                return _clientCode; 
            }
            set { _clientCode = value; }
        }
        private ClientStatus _clientStatus;

        /// <summary>
        /// Client status
        /// </summary>
        public ClientStatus ClientStatus
        {
            get 
            { 
                return _clientStatus; 
            }
            set 
            {
                _clientStatus = value;
            }
        }
    }
}
