/*
 * Exception type with no added members; each constructor forwards its message and optional inner
 * exception to System.Exception unchanged.
 */
namespace ElriFen.OutlookIntegration.Common.Model
{
    using System;

    public class InvalidLicenseException : Exception
    {
        public InvalidLicenseException()
            : base()
        {
        }

        public InvalidLicenseException(string message)
            : base(message)
        {
        }

        public InvalidLicenseException(string message, System.Exception inner)
            : base(message, inner)
        {
        }
    }
}
