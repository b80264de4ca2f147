using System;

namespace ElriFen.WS.Wrapper
{
    /// <summary>
    /// The kinds of failure a wrapper reports to its callers.
    /// </summary>
    public enum WSErrorType
    {
        Unknown,
        AccessDenied,
        VersionNotSupported,
        TargetListNotExist,
        ConnectFailure,
        ConnectTimeOut,
        TargetCheckedOut,
        FileTypeBlocked,
        MaximumUploadSizeReached,
        FileExist,
        FileLocked,
        NoEnoughPermission,
        AttachmentDisabled
    }

    /// <summary>
    /// Raised by WrapperBase.HandleWebServiceException in place of the exception a service call
    /// threw; that exception is kept as InnerException.
    /// </summary>
    public class WSException : Exception
    {
        private WSErrorType errorType;
        private string errorString;

        public WSException(WSErrorType errorType, string errorString, Exception innerException)
            : base(errorString, innerException)
        {
            this.errorType = errorType;
            this.errorString = errorString;
        }

        public WSErrorType ErrorType
        {
            get { return errorType; }
        }

        /// <summary>
        /// The server's own error text (the errorstring of a SOAP fault), else the message of the
        /// exception that was thrown.
        /// </summary>
        public string ErrorString
        {
            get { return errorString; }
        }
    }
}
