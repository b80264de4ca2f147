namespace ElriFen.OutlookIntegrationService.Model
{
    /// <summary>
    /// Client status on server.
    /// </summary>
    public enum ClientStatus
    {
        /// <summary>
        /// Initial;
        /// </summary>
        Initial = 0,
        /// <summary>
        /// Registered.
        /// </summary>
        Registered,
        /// <summary>
        /// Unregistered.
        /// </summary>
        Unregistered,
        /// <summary>
        /// Blocked.
        /// </summary>
        Blocked,
        /// <summary>
        /// Error: not get the specific server.
        /// </summary>
        Error,
        /// <summary>
        /// Invalid License
        /// </summary>
        InvalidLicense,
        /// <summary>
        /// Client used trial license
        /// </summary>
        Trial,
        /// <summary>
        /// Trial time expired.
        /// </summary>
        TrialExpired
    }

    /// <summary>
    /// Soap service result type.
    /// </summary>
    public enum ResultType
    {
       /// <summary>
       /// Default result.
       /// </summary>
       Default,
       /// <summary>
       /// Client info result.
       /// </summary>
       ClientInfo,
       /// <summary>
       /// Storage info result.
       /// </summary>
       StorageInfo
    }

    /// <summary>
    /// Soap service result errorcode
    /// </summary>
    public enum OIServerErrorCode
    {
        /// <summary>
        /// No error.
        /// </summary>
        NoError = 0,
        /// <summary>
        /// License is invalid.
        /// </summary>
        LicenseInvalid,
        /// <summary>
        /// License number is exceeded.Can not register current client.
        /// </summary>
        ExceedLicenseNumber,
        /// <summary>
        /// Wrong server version.
        /// </summary>
        WrongServerVersion,
        /// <summary>
        /// Could not get data storage config.
        /// </summary>
        NoDataListConfig,
        /// <summary>
        /// Unknow error
        /// </summary>
        UnknownError,
        /// <summary>
        /// Server down
        /// </summary>
        ServerDown,
        /// <summary>
        /// Trial license
        /// </summary>
        Trial,
        /// <summary>
        /// Register failed
        /// </summary>
        RegisterFailed,
        /// <summary>
        /// Unregister failed
        /// </summary>
        UnregisterFailed
    }
}
