// Stand-in for a TIBCO EMS server, for the stand-in client library of stubs/TIBCO.EMS:
// `mono EmsServer.exe [port]` (7222 when no port is given) holds named queues in memory, in
// order, until it is stopped. Any user and password are let in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace EmsServer
{
    class Program
    {
        // Each message is its ID and its text.
        static Dictionary<string, List<string[]>> queues = new Dictionary<string, List<string[]>>();
        static int lastID;

        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 7222;
            // Only loopback is listened on, so other machines cannot connect, unlike a real EMS
            // server, which listens where its configuration says.
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("EMS stand-in server listening on tcp://localhost:" + port);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        static void Serve(TcpClient client)
        {
            BinaryReader reader = new BinaryReader(client.GetStream());
            BinaryWriter writer = new BinaryWriter(client.GetStream());
            try
            {
                while (true)
                {
                    string command = reader.ReadString();
                    string name = reader.ReadString();
                    string text = command == "SEND" ? reader.ReadString() : null;
                    lock (queues)
                    {
                        List<string[]> queue;
                        if (!queues.TryGetValue(name, out queue))
                            queues[name] = queue = new List<string[]>();
                        if (command == "SEND")
                        {
                            queue.Add(new[] { "ID:EMS-STAND-IN." + ++lastID, text });
                            writer.Write(queue[queue.Count - 1][0]);
                        }
                        else if (command == "BROWSE")
                        {
                            writer.Write(queue.Count);
                            queue.ForEach(message => { writer.Write(message[0]); writer.Write(message[1]); });
                        }
                        else if (command == "RECEIVE")
                        {
                            writer.Write(queue.Count > 0);
                            if (queue.Count > 0)
                            {
                                writer.Write(queue[0][0]);
                                writer.Write(queue[0][1]);
                                queue.RemoveAt(0);
                            }
                        }
                    }
                    writer.Flush();
                }
            }
            catch (IOException)
            {
                // The client closed its connection.
            }
            client.Close();
        }
    }
}
