// Stand-in for TIBCO's EMS .NET client library (namespace TIBCO.EMS), which no registry serves.
// It holds only the members that TibcoMessageAdmin calls, and talks over TCP with the stand-in
// queue server of stubs/EmsServer: each request is a command and a queue name (and, for SEND,
// the message text), written with BinaryWriter; a message comes back as its ID and its text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;

namespace TIBCO.EMS
{
    public class EMSException : Exception
    {
        public EMSException(string message) : base(message) { }
    }

    public class ConnectionFactory
    {
        private string url;

        public ConnectionFactory(string url) { this.url = url; }

        public Connection CreateConnection(string user, string password)
        {
            // Any user and password are let in; the URL gives host and port.
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || uri.Scheme != "tcp" || uri.Port <= 0)
                throw new EMSException("Malformed server URL '" + url + "', expected tcp://host:port");
            try
            {
                return new Connection(new TcpClient(uri.Host, uri.Port));
            }
            catch (SocketException ex)
            {
                throw new EMSException("No EMS server answers at " + url + ": " + ex.Message);
            }
        }
    }

    public class Connection
    {
        private TcpClient client;
        private BinaryReader reader;
        private BinaryWriter writer;
        internal bool started;

        internal Connection(TcpClient client)
        {
            this.client = client;
            reader = new BinaryReader(client.GetStream());
            writer = new BinaryWriter(client.GetStream());
        }

        public Session CreateSession(bool transacted, int acknowledgeMode) { return new Session(this); }

        public void Start() { started = true; }

        public void Close() { client.Close(); }

        internal BinaryReader Ask(params string[] request)
        {
            foreach (string part in request)
                writer.Write(part);
            writer.Flush();
            return reader;
        }
    }

    public class Session
    {
        public const int AUTO_ACKNOWLEDGE = 1;
        private Connection connection;

        internal Session(Connection connection) { this.connection = connection; }

        public Queue CreateQueue(string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new EMSException("The queue name is empty");
            return new Queue(name);
        }

        public QueueBrowser CreateBrowser(Queue queue) { return new QueueBrowser(connection, queue); }

        public MessageConsumer CreateConsumer(Queue queue) { return new MessageConsumer(connection, queue); }

        public MessageProducer CreateProducer(Queue queue) { return new MessageProducer(connection, queue); }

        public TextMessage CreateTextMessage(string text) { return new TextMessage { Text = text }; }

        // The session holds nothing of its own: closing it before or after its connection is fine.
        public void Close() { }
    }

    public class Queue
    {
        internal readonly string Name;

        internal Queue(string name) { Name = name; }
    }

    public class Message
    {
        public string MessageID { get; internal set; }

        internal static TextMessage Read(BinaryReader reader)
        {
            return new TextMessage { MessageID = reader.ReadString(), Text = reader.ReadString() };
        }
    }

    public class TextMessage : Message
    {
        public string Text { get; set; }
    }

    public class QueueBrowser
    {
        private Connection connection;
        private Queue queue;

        internal QueueBrowser(Connection connection, Queue queue)
        {
            this.connection = connection;
            this.queue = queue;
        }

        // Returns every message of the queue, oldest first, and leaves them all on it.
        public IEnumerator GetEnumerator()
        {
            BinaryReader reader = connection.Ask("BROWSE", queue.Name);
            List<Message> messages = new List<Message>();
            for (int count = reader.ReadInt32(); count > 0; count--)
                messages.Add(Message.Read(reader));
            return messages.GetEnumerator();
        }
    }

    public class MessageConsumer
    {
        private Connection connection;
        private Queue queue;

        internal MessageConsumer(Connection connection, Queue queue)
        {
            this.connection = connection;
            this.queue = queue;
        }

        // Takes the oldest message off the queue; null when the queue is empty or the
        // connection is not started.
        public Message Receive(long timeout)
        {
            if (!connection.started)
                return null;
            BinaryReader reader = connection.Ask("RECEIVE", queue.Name);
            return reader.ReadBoolean() ? Message.Read(reader) : null;
        }

        public void Close() { }
    }

    public class MessageProducer
    {
        private Connection connection;
        private Queue queue;

        internal MessageProducer(Connection connection, Queue queue)
        {
            this.connection = connection;
            this.queue = queue;
        }

        // Appends the message to the queue; the server gives it its message ID.
        public void Send(TextMessage message)
        {
            message.MessageID = connection.Ask("SEND", queue.Name, message.Text).ReadString();
        }
    }
}
