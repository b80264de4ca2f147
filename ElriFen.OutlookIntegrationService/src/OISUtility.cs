using ElriFen.Common.Encrypt;
using ElriFen.OutlookIntegration.Common.Constants;

namespace ElriFen.OutlookIntegrationService
{
    /// <summary>
    /// Encryption of the data the service shares with the client (replies, the service-account password).
    /// </summary>
    public static class OISUtility
    {
        /// <summary>
        /// Encrypts with the key the client decrypts with; null or empty gives an empty string.
        /// </summary>
        public static string EncryptData(string data)
        {
            return string.IsNullOrEmpty(data) ? string.Empty : TripleDESEncrypt.Encrypt(data, ServiceKeys.VersionKey);
        }

        /// <summary>
        /// Decrypts what EncryptData gave; null or empty gives an empty string.
        /// </summary>
        public static string DecryptData(string data)
        {
            return string.IsNullOrEmpty(data) ? string.Empty : TripleDESEncrypt.Decrypt(data, ServiceKeys.VersionKey);
        }
    }
}
