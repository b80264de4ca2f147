/*
 * Exception type with the three standard constructors: none, message, and message with an inner
 * exception.
 */
using System;

namespace ElriFen.OutlookIntegration.Common.Model
{
    public class FileIsBlockedException : Exception
    {
        public FileIsBlockedException() { }
        public FileIsBlockedException(string message) : base(message) { }
        public FileIsBlockedException(string message, Exception inner) : base(message, inner) { }
    }
}
