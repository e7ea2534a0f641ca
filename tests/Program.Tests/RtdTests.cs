/*
 * Tests the RTD server end to end over a loopback TCP socket, with market data coming from a
 * vendor defined in this class. For each test, the constructor registers that vendor under a
 * unique name, connects it through Core, starts the server on a free port, waits for the port to
 * bind and connects a client. A test sends length-framed protobuf requests, then reads framed
 * updates until one arrives for the topic it wants. Before pushing data, a test waits on the
 * vendor's semaphore so the server has already subscribed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MitanoServer.Modules.ServerStream.PacketSeparators;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.RTD;
using TradingPlatform.RTD.Protocol;
using Xunit;

namespace Program.Tests
{
    /// <summary>The RTD server as the Excel add-in meets it: topics asked over TCP on 127.0.0.1, values pushed back.</summary>
    public class RtdTests : IDisposable
    {
        private readonly RtdFeedVendor vendor = new RtdFeedVendor();
        /// <summary>
        /// A new name for each test instance lets every test register its own vendor and connection
        /// in the shared Core.Instance without clashing with other tests.
        /// </summary>
        private readonly string connectionName = "RTD feed " + Guid.NewGuid().ToString("N");
        private readonly Connection connection;
        /// <summary>
        /// Port 0 makes the OS pick a free port; the real endpoint is read from LocalEndPoint once
        /// the server has started.
        /// </summary>
        private readonly RTDConnectionManager server = new RTDConnectionManager(new IPEndPoint(IPAddress.Loopback, 0));
        private readonly TcpClient client = new TcpClient();

        public RtdTests()
        {
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = this.connectionName }, () => this.vendor);
            this.connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = this.connectionName, VendorName = this.connectionName });
            Assert.True(this.connection.Connect().Success);
            this.server.StartConnection();
            // LocalEndPoint can still be null just after StartConnection, so this polls every 10
            // ms for up to 10 s; if it stays null, the Connect below throws.
            var deadline = DateTime.UtcNow.AddSeconds(10);
            while (this.server.LocalEndPoint == null && DateTime.UtcNow < deadline)
                Thread.Sleep(10);
            this.client.Connect((IPEndPoint)this.server.LocalEndPoint!);
            // With a 10 s receive timeout, ReadExactly in Next throws instead of hanging when an
            // expected update never comes.
            this.client.ReceiveTimeout = 10000;
        }

        public void Dispose()
        {
            // The server is disposed first and the connection last; the vendor registration stays
            // in Core, which is harmless because of the unique name.
            this.server.Dispose();
            this.client.Dispose();
            this.connection.Disconnect();
        }

        [Fact]
        public void ABidTopicGetsTheSymbolsBidEachTimeAQuoteArrives()
        {
            this.Send(new RtdMessageDataConnect { TopicId = 7, SymbolName = "ESZ6", ConnectionName = this.connectionName, FieldName = "Bid" });
            // The first reply to a new topic is NaN because no data has arrived yet; the wait
            // below ensures the quote is pushed only after the symbol is subscribed.
            Assert.True(double.IsNaN(this.Next<double>(7)));
            Assert.True(this.vendor.Subscribed.Wait(10000));

            this.vendor.Push(new Quote("ESZ6", 5012.25, 3, 5012.5, 4, DateTime.UtcNow));
            Assert.Equal(5012.25, this.Next<double>(7));

            this.Send(new RtdMessageDataDisconnect { TopicId = 7 });
            this.vendor.Push(new Quote("ESZ6", 5013, 3, 5013.25, 4, DateTime.UtcNow));
            // Both quotes carry an ask size of 4, so topic 8 reads 4 whichever quote it is built
            // from; any leftover updates for topic 7 are skipped by Next.
            this.Send(new RtdMessageDataConnect { TopicId = 8, SymbolName = "ESZ6", ConnectionName = this.connectionName, FieldName = "AskSize" });
            Assert.Equal(4, this.Next<double>(8));
        }

        [Fact]
        public void ADailyTopicAloneSubscribesTheSymbolAndGetsItsDayBar()
        {
            this.Send(new RtdMessageDataConnect { TopicId = 6, SymbolName = "ESZ6", ConnectionName = this.connectionName, FieldName = "Open" });
            Assert.True(double.IsNaN(this.Next<double>(6)));
            Assert.True(this.vendor.Subscribed.Wait(10000));

            this.vendor.Push(new DayBar("ESZ6", DateTime.UtcNow) { Open = 5001.5 });
            Assert.Equal(5001.5, this.Next<double>(6));
        }

        [Fact]
        public void ALevelTopicShowsThatLevelOfTheAggregatedBook()
        {
            this.Send(new RtdMessageDataConnect { TopicId = 3, SymbolName = "ESZ6", ConnectionName = this.connectionName, FieldName = "AskLevelSize", Level = 1 });
            Assert.True(double.IsNaN(this.Next<double>(3)));
            Assert.True(this.vendor.Subscribed.Wait(10000));

            var dom = new DOMQuote("ESZ6", DateTime.UtcNow);
            dom.Asks.Add(new Level2Quote(QuotePriceType.Ask, "ESZ6", "a1", 5012.5, 4, DateTime.UtcNow));
            dom.Asks.Add(new Level2Quote(QuotePriceType.Ask, "ESZ6", "a2", 5012.75, 9, DateTime.UtcNow));
            dom.Asks.Add(new Level2Quote(QuotePriceType.Ask, "ESZ6", "a3", 5012.75, 2, DateTime.UtcNow));
            this.vendor.Push(dom);
            // Asks at the same price are summed: level 0 is 5012.5 with size 4, and level 1 is
            // 5012.75 with 9 + 2 = 11.
            Assert.Equal(11, this.Next<double>(3));
        }

        [Fact]
        public void AGreekTopicFollowsTheQuotesOfTheOptionAndItsUnderlier()
        {
            // The underlier is quoted before the topic is opened, so the greek has an underlier
            // price to use.
            this.vendor.Push(new Quote("ESZ6", 5000, 1, 5000, 1, DateTime.UtcNow));
            this.Send(new RtdMessageDataConnect { TopicId = 5, SymbolName = "ESZ6 C5000", ConnectionName = this.connectionName, FieldName = "delta" });
            Assert.True(double.IsNaN(this.Next<double>(5)));
            // There are two subscription waits: one for the option and one for its underlier ESZ6.
            Assert.True(this.vendor.Subscribed.Wait(10000));
            Assert.True(this.vendor.Subscribed.Wait(10000));

            this.vendor.Push(new Quote("ESZ6 C5000", 99, 1, 101, 1, DateTime.UtcNow));
            double delta = this.Next<double>(5);
            // The strike is 5000 and the underlier is 5000, so the call is at the money and its
            // delta is expected to be just above 0.5.
            Assert.InRange(delta, 0.5, 0.6);

            this.vendor.Push(new Quote("ESZ6", 5100, 1, 5100, 1, DateTime.UtcNow));
            // When the underlier rises to 5100, the call is in the money, so its delta must rise.
            Assert.True(this.Next<double>(5) > delta);
        }

        [Fact]
        public void ABadRequestIsAnsweredWithItsReasonAsTheTopicsValue()
        {
            // Each bad request gets a string update whose text names the offending field, symbol
            // or connection.
            this.Send(new RtdMessageDataConnect { TopicId = 1, SymbolName = "ESZ6", ConnectionName = this.connectionName, FieldName = "Colour" });
            Assert.Contains("Colour", this.Next<string>(1));

            this.Send(new RtdMessageDataConnect { TopicId = 2, SymbolName = "NOPE", ConnectionName = this.connectionName, FieldName = "Last" });
            Assert.Contains("NOPE", this.Next<string>(2));

            this.Send(new RtdMessageDataConnect { TopicId = 4, SymbolName = "ESZ6", ConnectionName = "not connected", FieldName = "Last" });
            Assert.Contains("not connected", this.Next<string>(4));
        }

        private void Send(RtdMessageBase message)
        {
            using var body = new MemoryStream();
            ProtoBuf.Serializer.Serialize(body, message);
            // The protobuf body gets a length header, which matches the 4-byte header that Next
            // reads back.
            this.client.GetStream().Write(ProtobufPacketSeparator.AddDataLengthToHeader(body.ToArray()));
        }

        // The next update of the topic, past heartbeats and other topics' updates.
        private T Next<T>(int topicId)
        {
            var stream = this.client.GetStream();
            while (true)
            {
                var header = new byte[4];
                stream.ReadExactly(header);
                // BitConverter reads the header in the machine's byte order.
                var body = new byte[BitConverter.ToInt32(header)];
                stream.ReadExactly(body);
                // Heartbeats, updates for other topics and updates with a different data type all
                // fail this match and are skipped.
                if (ProtoBuf.Serializer.Deserialize<RtdMessageBase>(new MemoryStream(body)) is RtdMessageDataUpdate<T> update && update.TopicId == topicId)
                    return update.Data;
            }
        }

        private sealed class RtdFeedVendor : Vendor
        {
            /// <summary>
            /// The option is linked to the future through UnderlierId and expires in 30 days, which
            /// gives the greek tests a time to expiry.
            /// </summary>
            public override IList<MessageSymbol> GetSymbols(CancellationToken token) =>
                new List<MessageSymbol>
                {
                    new MessageSymbol("ESZ6") { Name = "ESZ6", SymbolType = SymbolType.Futures },
                    new MessageSymbol("ESZ6 C5000")
                    {
                        Name = "ESZ6 C5000", SymbolType = SymbolType.Options, OptionType = OptionType.Call, StrikePrice = 5000,
                        UnderlierId = "ESZ6", ExpirationDate = DateTime.UtcNow.AddDays(30),
                    },
                };

            public readonly SemaphoreSlim Subscribed = new SemaphoreSlim(0);

            /// <summary>
            /// Each subscription releases one permit, so one Wait in a test matches exactly one
            /// SubscribeSymbol call.
            /// </summary>
            public override void SubscribeSymbol(SubscribeQuotesParameters parameters) => this.Subscribed.Release();

            /// <summary>
            /// Exposes the protected PushMessage so tests can feed quotes, DOM and day bars.
            /// </summary>
            public void Push(Message message) => this.PushMessage(message);
        }
    }
}
