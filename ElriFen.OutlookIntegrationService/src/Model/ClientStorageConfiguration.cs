/*
 * Holds the stored client-data settings: site collection, web and list ids, the account, and the
 * internal field names used in the list. Its public members are shaped for XML serialization.
 */
using System;
using System.Xml.Serialization;

namespace ElriFen.OutlookIntegrationService.Model
{
    public class ClientStorageConfiguration
    {
        public Guid SiteCollectionId { get; set; }
        public bool UseManagedAccount { get; set; }
        public string Username { get; set; }
        [XmlAttribute("Pwd")]
        public string encryptedPassword;
        /// <summary>
        /// Only encryptedPassword is serialized, as the Pwd attribute; Password encrypts on each
        /// set and decrypts on each get through OISUtility.
        /// </summary>
        [XmlIgnore]
        public string Password
        {
            get
            {
                return OISUtility.DecryptData(encryptedPassword);
            }
            set
            {
                encryptedPassword = OISUtility.EncryptData(value);
            }
        }
        public string WebUrl { get; set; }
        public Guid WebId { get; set; }
        public Guid ListId { get; set; }
        public string ComputerNameInternalName { get; set; }
        public string ClientCodeInternalName { get; set; }
        public string StatusInternalName { get; set; }
    }
}
