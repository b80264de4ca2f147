/*
 * Exception type with no extra state; its constructors pass a message and an optional inner
 * exception directly to the base Exception.
 */
namespace ElriFen.OutlookIntegration.Common.Model
{
    using System;

    public class NoPermissionException : Exception
    {
        public NoPermissionException()
            : base()
        {
        }

        public NoPermissionException(string message)
            : base(message)
        {
        }

        public NoPermissionException(string message, System.Exception inner)
            : base(message, inner)
        {
        }
    }
}
