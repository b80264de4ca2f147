/*
 * Exception for a failed upload that carries an UploadFailedReason alongside the usual message and
 * inner exception.
 */
using ElriFen.OutlookIntegration.Model;
using System;

namespace ElriFen.OutlookIntegration.BL
{
    public class UploadFailedException : Exception
    {
        private UploadFailedReason _failedReason;
        public UploadFailedException()
            : base()
        {
        }

        public UploadFailedException(string message)
            : base(message)
        {
        }

        public UploadFailedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        #region Property
        /// <summary>
        /// No constructor sets this, so it keeps the enum's default value unless a caller assigns
        /// it.
        /// </summary>
        public UploadFailedReason FailedReason
        {
            get { return _failedReason; }
            set { _failedReason = value; }
        }
        #endregion
    }
}
