/*
 * Declares six exception types, each deriving directly from System.Exception and carrying no data
 * of its own. Each offers the three usual constructors: none, a message, and a message with an
 * inner exception. Distinct types let callers catch a specific failure, such as a missing client
 * or user, a deactivated feature or destination, failed authentication or an over-size file, apart
 * from other errors.
 */
using System;

namespace ElriFen.OutlookIntegration.Common.Model
{
    public class ClientNotFoundException : Exception
    {
        /// <summary>
        /// Each constructor only forwards its arguments to the matching Exception constructor, and
        /// the other five types repeat this same pattern.
        /// </summary>
        public ClientNotFoundException() : base()
        {
        }

        public ClientNotFoundException(string message) : base(message)
        {
        }

        public ClientNotFoundException(string message, Exception inner) : base(message, inner)
        {
        }

    }

    public class UserNotFoundException : Exception
    {
        public UserNotFoundException() : base()
        {
        }

        public UserNotFoundException(string message) : base(message)
        {
        }

        public UserNotFoundException(string message, Exception inner) : base(message, inner)
        {
        }
    }
    public class FeatureDeactivatedException : Exception
    {
        public FeatureDeactivatedException() : base()
        {
        }

        public FeatureDeactivatedException(string message) : base(message)
        {
        }

        public FeatureDeactivatedException(string message, Exception inner) : base(message, inner)
        {
        }
    }
    public class DestinationDeactivatedException : Exception
    {
        public DestinationDeactivatedException() : base()
        {
        }

        public DestinationDeactivatedException(string message) : base(message)
        {
        }

        public DestinationDeactivatedException(string message, Exception inner) : base(message, inner)
        {
        }

    }
    public class InvalidAuthenticationException : Exception
    {
        public InvalidAuthenticationException() : base()
        {
        }

        public InvalidAuthenticationException(string message) : base(message)
        {
        }

        public InvalidAuthenticationException(string message, Exception inner) : base(message, inner)
        {
        }

    }
    public class FileExceedMaxiumSizeException : Exception
    {
        public FileExceedMaxiumSizeException() : base()
        {
        }

        public FileExceedMaxiumSizeException(string message) : base(message)
        {
        }

        public FileExceedMaxiumSizeException(string message, Exception inner) : base(message, inner)
        {
        }

    }
}
