/*
 * Exception for logging failures, thrown for instance when a log type lookup fails validation; it
 * adds no data, and the protected constructor lets the base Exception state be deserialized.
 */
using System;
using System.Runtime.Serialization;

namespace Sage.Logging
{
    [Serializable]
    public class LoggingException : Exception, ISerializable
    {
        //
        // Common constructors for Exception data type
        //
        public LoggingException()
        {
        }

        public LoggingException(string message) : base(message)
        {
        }
        public LoggingException(string message, Exception inner) : base(message, inner)
        {
        }

        protected LoggingException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
