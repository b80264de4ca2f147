namespace ElriFen.OutlookIntegration.Common.Constants
{
    /// <summary>
    /// Keys shared by the client and the server.
    /// </summary>
    public static class ServiceKeys
    {
        /// <summary>
        /// TripleDES key of the OIService replies (GetClientStatus) and of the stored service-account password;
        /// the client decrypts the replies with the same key.
        /// </summary>
        public const string VersionKey = "ElriFen.OutlookIntegration.Service.Reply.v2";
    }
}
