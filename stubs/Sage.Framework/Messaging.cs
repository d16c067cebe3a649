// Stand-in for the suite's Sage.Messaging assembly: only the members that Sage.Logging uses.
using System.IO;
using System.Xml.XPath;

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

    /// <summary>
    /// Reads a type descriptor whose root element names the message in its MessageId attribute,
    /// for example &lt;Message MessageId="CreateLogEntry"&gt;&lt;LogMessage&gt;...&lt;/LogMessage&gt;&lt;/Message&gt;.
    /// </summary>
    public class MessageTypeDescriptorReader : IMessageTypeDescriptorReader
    {
        private readonly XPathNavigator _descriptor;

        public MessageTypeDescriptorReader(string xmlTypeDescriptor)
        {
            _descriptor = new XPathDocument(new StringReader(xmlTypeDescriptor)).CreateNavigator();
        }

        public string MessageId
        {
            get { return _descriptor.Evaluate("string(/*/@MessageId)") as string; }
        }

        public IMessageTypeDescriptorIterator Select(string xpath)
        {
            return new Iterator(_descriptor.Select(xpath));
        }

        private class Iterator : IMessageTypeDescriptorIterator
        {
            private readonly XPathNodeIterator _nodes;

            public Iterator(XPathNodeIterator nodes)
            {
                _nodes = nodes;
            }

            public bool MoveNext()
            {
                return _nodes.MoveNext();
            }

            public string Value
            {
                get { return _nodes.Current.Value; }
            }
        }
    }
}
