/*
 * Exception type with no extra data; its three constructors hand a message and an optional inner
 * exception straight to System.Exception.
 */
namespace ElriFen.OutlookIntegration.Common.Model
{
    using System;

    public class ClientDeactivatedException : Exception
    {
        public ClientDeactivatedException()
            : base()
        {
        }

        public ClientDeactivatedException(string message)
            : base(message)
        {
        }

        public ClientDeactivatedException(string message, System.Exception inner)
            : base(message, inner)
        {
        }
    }
}
