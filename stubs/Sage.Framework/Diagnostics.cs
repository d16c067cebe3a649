// Stand-in for the suite's Sage.Diagnostics assembly: only the members that Sage.Logging uses.
using System;
using System.Globalization;

namespace Sage.Diagnostics
{
    /// <summary>
    /// Kinds of messages written by EventLogger.
    /// </summary>
    public enum MessageType
    {
        Error
    }

    /// <summary>
    /// Argument checks that name the argument and the method that checks it.
    /// </summary>
    public static class ArgumentValidator
    {
        public static void ValidateNonNullReference(object value, string name, string source)
        {
            if (value == null)
            {
                throw new ArgumentNullException(name, string.Format(CultureInfo.InvariantCulture, "{0}: {1} must not be null.", source, name));
            }
        }

        public static void ValidateNonEmptyString(string value, string name, string source)
        {
            ValidateNonNullReference(value, name, source);
            if (value.Length == 0)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "{0}: {1} must not be empty.", source, name), name);
            }
        }
    }

    /// <summary>
    /// Writes messages to the standard error stream, where the suite writes to the event log.
    /// </summary>
    public static class EventLogger
    {
        public static void WriteMessage(string source, string message, MessageType type)
        {
            Console.Error.WriteLine("{0} {1}: {2}", type, source, message);
        }
    }
}
