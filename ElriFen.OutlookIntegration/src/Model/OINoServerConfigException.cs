/*
 * An exception type that passes each of its three standard constructors' arguments unchanged to
 * Exception and adds no members.
 */
using System;

namespace ElriFen.OutlookIntegration.Model
{
    public class OINoServerConfigException : Exception
    {
        public OINoServerConfigException()
            : base()
        { }

        public OINoServerConfigException(String message)
            : base(message)
        { }

        public OINoServerConfigException(String message, Exception inner)
            : base(message, inner)
        { }
    }
}
