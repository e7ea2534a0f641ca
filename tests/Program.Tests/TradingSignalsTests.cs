/*
 * Tests the trading signals panel against signals that a test vendor pushes through a registered
 * connection. It checks that the panel's table follows added and withdrawn signals, that its row
 * buttons send open-plugin commands, and that the details screen has the right title. Each test
 * registers its own vendor name, connects, pushes MessageTradingSignal messages through the
 * vendor, and reads the results from the shared Core and Application singletons. The finally
 * blocks unsubscribe, close the window and disconnect, so no handler or connection outlives its
 * test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Table;
using Xunit;
using Panel = TradingSignalsPanel.TradingSignalsPanel;

namespace Program.Tests
{
    /// <summary>The trading signals panel and its details screen (052), on signals that a connection publishes.</summary>
    public class TradingSignalsTests
    {
        /// <summary>A connection whose vendor publishes trading signals.</summary>
        private sealed class SignalsVendor : Vendor
        {
            /// <summary>
            /// Exposes the protected PushMessage, so the test can feed messages into the connection
            /// as if the vendor had received them.
            /// </summary>
            public void Push(Message message) => this.PushMessage(message);
        }

        /// <summary>
        /// Signals differ only in id, ticker, side and deletion flag. A later message with the same
        /// id and IsDeleted true is how the test withdraws an earlier signal. ExpiresAt is an hour
        /// after the current time, so it is always in the future during the test.
        /// </summary>
        private static MessageTradingSignal Signal(string id, string ticker, Side side, bool deleted = false) => new MessageTradingSignal
        {
            Id = id, Source = "Desk", Ticker = ticker, Side = side, Status = "Active", Confidence = 0.8, EntryPrice = 100, TargetPrice = 110, StopPrice = 95,
            Published = new DateTime(2026, 12, 14, 0, 0, 0, DateTimeKind.Utc), Updated = new DateTime(2026, 12, 14, 0, 0, 0, DateTimeKind.Utc),
            ExpiresAt = DateTime.UtcNow.AddHours(1), Duration = "1h", IsDeleted = deleted,
        };

        private static (Connection, SignalsVendor) Connect(string name)
        {
            var vendor = new SignalsVendor();
            // The factory returns the one instance created above, so the caller's Push reaches the
            // connection built from this vendor name.
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = name }, () => vendor);
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = name, VendorName = name });
            Assert.True(connection.Connect().Success);
            return (connection, vendor);
        }

        [Fact]
        public void TableListsTheSignalsFollowsAddedAndWithdrawnOnesAndItsOpenAndCloseButtonsAskForTheOrderEntryAndTheDetails()
        {
            var (connection, vendor) = Connect("SignalsDesk");
            var commands = new List<ApplicationCommand>();
            // The lock guards the list both when handlers add to it and when the test reads it.
            Action<ApplicationCommand> onCommand = c => { lock (commands) commands.Add(c); };
            Application.Instance.CommandSent += onCommand;
            // Pushed before the panel opens, so the first check shows that the panel also lists
            // signals that already exist.
            vendor.Push(Signal("S1", "ESZ6", Side.Buy));
            var window = PluginWindows.Open<Panel>();
            try
            {
                var table = ((ITablePlugin)window.Plugin).Table;
                // Keeps only this connection's rows, because Core is shared and may hold signals
                // from other connections. Column 0 holds the ticker and column 1 the side.
                string[] Tickers() => table.RowsArray.Where(r => ((TradingSignal)r.item.DataObject).Connection == connection).Select(r => r.Cells[0].FormattedValue).ToArray();
                Assert.Equal(new[] { "ESZ6" }, Tickers());
                Assert.Equal("BUY", table.RowsArray.Single(r => r.Cells[0].FormattedValue == "ESZ6").Cells[1].FormattedValue);

                vendor.Push(Signal("S2", "NQZ6", Side.Sell));
                Assert.Equal(new[] { "ESZ6", "NQZ6" }, Tickers());
                // The same id S1, now marked deleted, removes the ESZ6 row and leaves NQZ6 alone.
                vendor.Push(Signal("S1", "ESZ6", Side.Buy, deleted: true));
                Assert.Equal(new[] { "NQZ6" }, Tickers());

                // The row's Open button (column 15) asks the platform for the order entry with the signal.
                Assert.True(table.ClickCellButton(table.RowsArray.Single(r => r.Cells[0].FormattedValue == "NQZ6"), 15));
                lock (commands)
                {
                    // Single fails if the click sent no order-entry command or several. The signal
                    // travels in the parameters under the key nameof(TradingSignal).
                    var open = commands.OfType<ApplicationCommandOpenPlugin>().Single(c => c.Name == "BasicOrderEntryWindow");
                    Assert.Equal("NQZ6", open.Parameters.GetValue<TradingSignal>(nameof(TradingSignal)).Ticker);
                }
                // Its Close button (column 8) asks for the signal's details screen.
                Assert.True(table.ClickCellButton(table.RowsArray.Single(r => r.Cells[0].FormattedValue == "NQZ6"), 8));
                // The details screen gets the signal under the key "signal", the same key the
                // second test uses to open it directly.
                lock (commands)
                    Assert.Equal("NQZ6", commands.OfType<ApplicationCommandOpenPlugin>().Single(c => c.Name == TradingSignalsPanel.TradingSignalDetailsScreen.GetInfo().Name).Parameters.GetValue<TradingSignal>("signal").Ticker);
            }
            finally
            {
                // Unsubscribing first keeps closing the window and disconnecting from adding
                // commands to the list.
                Application.Instance.CommandSent -= onCommand;
                window.Close();
                connection.Disconnect();
            }
        }

        [Fact]
        public void DetailsScreenIsTitledWithTheSignalsSideAndSymbol()
        {
            var (connection, vendor) = Connect("SignalsDetails");
            vendor.Push(Signal("D1", "CLF7", Side.Sell));
            // Takes the platform's own TradingSignal object for this connection, which is what the
            // screen is handed.
            var signal = Core.Instance.TradingSignals.Single(s => s.Connection == connection);
            var window = PluginWindows.Open<TradingSignalsPanel.TradingSignalDetailsScreen>(new PluginParameters("signal", signal));
            try
            {
                // EndsWith leaves any prefix of the title unchecked. The side is upper case,
                // joined to the ticker by the string table's side separator.
                Assert.EndsWith("SELL" + StringStore.StringTable.SideSeparator() + "CLF7", window.Title);
            }
            finally
            {
                window.Close();
                connection.Disconnect();
            }
        }
    }
}
