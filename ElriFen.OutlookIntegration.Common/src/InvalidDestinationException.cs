/*
 * Exception type with the usual parameterless, message, and message-with-inner-exception
 * constructors, each passing its arguments on to Exception.
 */
using System;
using System.Xml.Serialization;

namespace ElriFen.OutlookIntegration.Common.Model
{
    public class InvalidDestinationException : Exception
    {
        public InvalidDestinationException() { }

        public InvalidDestinationException(string message) : base(message) { }

        public InvalidDestinationException(string message, Exception inner) : base(message, inner) { }
    }
}
