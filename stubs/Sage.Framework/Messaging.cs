// Stand-in for the suite's Sage.Messaging assembly: only the members that Sage.Logging uses.
using System;

namespace Sage.Messaging
{
    /// <summary>
    /// Receives the messages of the suite's messaging.
    /// </summary>
    public interface IMessageTarget
    {
        void ReceiveMessage(string xmlTypeDescriptor, object argument);
    }

    /// <summary>
    /// Reads a message's XML type descriptor.
    /// </summary>
    public interface IMessageTypeDescriptorReader
    {
        string MessageId { get; }
        IMessageTypeDescriptorIterator Select(string xpath);
    }

    /// <summary>
    /// Walks the nodes that a Select matched.
    /// </summary>
    public interface IMessageTypeDescriptorIterator
    {
        bool MoveNext();
        string Value { get; }
    }

    public class MessageTypeDescriptorReader : IMessageTypeDescriptorReader
    {
        public MessageTypeDescriptorReader(string xmlTypeDescriptor)
        {
            throw new NotImplementedException();
        }

        public string MessageId
        {
            get { throw new NotImplementedException(); }
        }

        public IMessageTypeDescriptorIterator Select(string xpath)
        {
            throw new NotImplementedException();
        }
    }
}
