/*
 * Exception type adding nothing to System.Exception; the three constructors forward an optional
 * message and inner exception to the base class.
 */
namespace ElriFen.OutlookIntegration.Common.Model
{
    using System;

    public class WebConnectFailureException : Exception
    {
        public WebConnectFailureException()
            : base()
        {
        }

        public WebConnectFailureException(string message)
            : base(message)
        {
        }

        public WebConnectFailureException(string message, System.Exception inner)
            : base(message, inner)
        {
        }
    }
}
