/*
 * Declares an exception type with no state of its own; each of its three constructors passes its
 * arguments unchanged to the base Exception.
 */
using System;

namespace ElriFen.OutlookIntegrationService.Model
{
    public class OINoServerConfigException : Exception
    {
        public OINoServerConfigException()
            : base() { }

        public OINoServerConfigException(String message)
            : base(message) { }

        public OINoServerConfigException(String message, Exception inner)
            : base(message, inner) { }
    }
}
