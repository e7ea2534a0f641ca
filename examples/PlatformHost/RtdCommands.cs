/*
 * Connects the vendor, starts an RTD server on a free loopback port and acts as its client. Each
 * topic in topics= becomes a connect request, numbered from 1 and sent as length-prefixed
 * protobuf. A background thread prints every message the server pushes. After the given seconds (3
 * by default), a socket-disconnect message is sent and Run returns. The client and server are
 * disposed, and the connection is disconnected.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MitanoServer.Modules.ServerStream.PacketSeparators;
using TradingPlatform.RTD;
using TradingPlatform.RTD.Protocol;

namespace PlatformHost
{
    /// <summary>
    /// The platform's RTD bridge (116): serves RTD topics on 127.0.0.1 and plays the Excel add-in's part, asking for
    /// the topics given and printing the values that the server pushes.
    /// </summary>
    public static class RtdCommands
    {
        public const string Usage = "rtd <vendor> [data=FILE] [Setting=value ...] topics=SYMBOL:FIELD[:LEVEL],... [seconds=N]   serve RTD topics of a connection on 127.0.0.1 and print what a client gets";

        public static int Run(ModuleRegistry registry, string[] args)
        {
            var options = PresentationCommands.ParseKeyValues(args.Skip(1));
            // Parsing starts at the second argument, so with no arguments it sees nothing. A
            // missing topics= then gives the usage text and exit code 2.
            if (args.Length < 1 || !options.Remove("topics", out string topics))
            {
                Console.Error.WriteLine("Usage: PlatformHost " + Usage);
                return 2;
            }
            using var standIns = options.Remove("data", out string data) ? new ConnectionCommands.StandIns(data, options) : null;
            double seconds = options.Remove("seconds", out string s) ? double.Parse(s, CultureInfo.InvariantCulture) : 3;

            var connection = ConnectionCommands.CreateConnection(registry, args[0], options);
            var result = connection.Connect();
            Console.WriteLine($"{connection.Name}: {connection.State} {result.Message}");
            if (!result.Success)
                return 1;
            // Port 0 lets the system choose a free port. The actual port is known only from
            // LocalEndPoint once the server is listening.
            using var server = new RTDConnectionManager(new IPEndPoint(IPAddress.Loopback, 0));
            try
            {
                server.StartConnection();
                // The code waits up to 10 seconds for the endpoint to appear, then carries on
                // either way.
                SpinWait.SpinUntil(() => server.LocalEndPoint != null, TimeSpan.FromSeconds(10));
                Console.WriteLine($"RTD server listening on {server.LocalEndPoint}");

                using var client = new TcpClient();
                client.Connect((IPEndPoint)server.LocalEndPoint);
                var stream = client.GetStream();
                // For example, "ES:Last:2,NQ:Bid" gives topic 1 for ES, field Last, level 2, and
                // topic 2 for NQ, field Bid, level 0. A topic with no field gets a null FieldName.
                var requests = topics.Split(',').Select((topic, i) =>
                {
                    var parts = topic.Split(':');
                    return new RtdMessageDataConnect { TopicId = i + 1, SymbolName = parts[0], ConnectionName = connection.Name, FieldName = parts.ElementAtOrDefault(1), Level = parts.Length > 2 ? int.Parse(parts[2]) : 0 };
                }).ToArray();
                // All requests are written before the reader starts. Replies wait in the socket
                // until it reads them.
                foreach (var request in requests)
                    Send(stream, request);

                var reader = new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            // Each frame is a 4-byte length, read with BitConverter, followed by
                            // exactly that many bytes. ReadExactly throws EndOfStreamException, an
                            // IOException, when the socket closes, and the catch below then ends
                            // the thread.
                            var header = new byte[4];
                            stream.ReadExactly(header);
                            var body = new byte[BitConverter.ToInt32(header)];
                            stream.ReadExactly(body);
                            var message = ProtoBuf.Serializer.Deserialize<RtdMessageBase>(new MemoryStream(body));
                            // An update is matched to its request by TopicId, which gives the
                            // symbol and field to print. Any other message prints only its type
                            // name.
                            if (message is RtdMessageDataBase update && requests.FirstOrDefault(r => r.TopicId == update.TopicId) is { } topic)
                                Console.WriteLine($"topic {topic.TopicId} {topic.SymbolName} {topic.FieldName}: {Value(update)}");
                            else
                                Console.WriteLine(message.GetType().Name);
                        }
                    }
                    catch (IOException) { }
                    catch (ObjectDisposedException) { }
                }) { IsBackground = true };
                // The thread is a background thread, so a pending read cannot keep the process
                // alive.
                reader.Start();
                Thread.Sleep(TimeSpan.FromSeconds(seconds));
                // After this message the disposals at the end of Run close the socket, and the
                // reader stops on IOException or ObjectDisposedException.
                Send(stream, new RtdMessageSocketDisconnect());
                return 0;
            }
            finally
            {
                connection.Disconnect();
            }
        }

        /// <summary>
        /// The body is serialized into memory first because the header carries its length.
        /// </summary>
        private static void Send(Stream stream, RtdMessageBase message)
        {
            using var body = new MemoryStream();
            ProtoBuf.Serializer.Serialize(body, message);
            stream.Write(ProtobufPacketSeparator.AddDataLengthToHeader(body.ToArray()));
        }

        /// <summary>
        /// Doubles and strings print as they are. DateTimes print in round-trip "O" form, and any
        /// other update prints its type name.
        /// </summary>
        private static object Value(RtdMessageDataBase update) => update switch
        {
            RtdMessageDataUpdate<double> d => d.Data,
            RtdMessageDataUpdate<DateTime> t => t.Data.ToString("O"),
            RtdMessageDataUpdate<string> text => text.Data,
            _ => update.GetType().Name
        };
    }
}
