/*
 * Drives the event trading panel against an in-memory broker that serves an underlier, five
 * options in two series and one long put position, and records every order placed and position
 * closed. Each test registers the broker under its own vendor name, connects, and opens the panel
 * on the underlier through OpenOnBroker. It then clicks cells of the chain table and answers the
 * confirmation boxes. Orders and closes may arrive after the click returns, so the tests poll the
 * vendor's lists under their locks before asserting. Every test closes the window and disconnects
 * in finally, so the next test does not find this panel or connection still open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Table;
using Xunit;
using Panel = EventTradingPanel.EventTradingPanel;

namespace Program.Tests
{
    /// <summary>The event trading panel (094): the option chain of the underlier and its click-to-trade cells.</summary>
    public class EventTradingTests
    {
        /// <summary>A broker with an underlier and two option series of it; it keeps the orders placed with it.</summary>
        private sealed class OptionsVendor : Vendor
        {
            /// <summary>
            /// Every PlaceOrder request the platform sends, in arrival order; it is read and
            /// written only under a lock on the list itself, because the tests poll it while the
            /// platform may still be adding to it.
            /// </summary>
            public readonly List<PlaceOrderRequestParameters> Placed = new List<PlaceOrderRequestParameters>();
            /// <summary>
            /// Every ClosePosition request, guarded the same way as Placed: lock on the list for
            /// every read and write.
            /// </summary>
            public readonly List<ClosePositionRequestParameters> Closed = new List<ClosePositionRequestParameters>();

            /// <summary>
            /// Exposes the protected PushMessage so a test can feed quotes and new accounts into
            /// the connection after it is up.
            /// </summary>
            public void Push(Message message) => this.PushMessage(message);

            /// <summary>
            /// One asset with a 0.01 minimum change, which all symbols quote in and the account is
            /// held in.
            /// </summary>
            public override IList<MessageAsset> GetAssets(CancellationToken token) => new List<MessageAsset> { new MessageAsset { Id = "USD", Name = "USD", MinimumChange = 0.01 } };

            public override IList<MessageExchange> GetExchanges(CancellationToken token) => new List<MessageExchange> { new MessageExchange { Id = "EX", ExchangeName = "EX" } };

            /// <summary>
            /// The Later serie has calls at 100 and 105 and puts at 95 and 100, and the Sooner
            /// serie has only a call at 110. The panel shows the latest serie, so its strikes come
            /// out as 105, 100 and 95, and 110 never appears.
            /// </summary>
            public override IList<MessageSymbol> GetSymbols(CancellationToken token) => new List<MessageSymbol>
            {
                new MessageSymbol("EV") { Name = "EV", SymbolType = SymbolType.Futures, ExchangeId = "EX", QuotingCurrencyAssetID = "USD" },
                Option("EV-C100", OptionType.Call, 100, "Later"), Option("EV-P100", OptionType.Put, 100, "Later"),
                Option("EV-C105", OptionType.Call, 105, "Later"), Option("EV-P95", OptionType.Put, 95, "Later"),
                Option("EV-C110", OptionType.Call, 110, "Sooner"),
            };

            /// <summary>
            /// The only account at connect time; the third test adds a second one by push.
            /// </summary>
            public override IList<MessageAccount> GetAccounts(CancellationToken token) => new List<MessageAccount> { new MessageAccount { AccountId = "E1", AccountName = "E1", AssetId = "USD", Balance = 1000 } };

            /// <summary>
            /// Only a day limit order type is offered, and the clicked order is expected to use it.
            /// </summary>
            public override IList<OrderType> GetAllowedOrderTypes(CancellationToken token) => new List<OrderType> { new LimitOrderType(TimeInForce.Day) };

            /// <summary>
            /// Records the request and answers success with an order id built from the request id;
            /// request 7 gives O7.
            /// </summary>
            public override TradingOperationResult PlaceOrder(PlaceOrderRequestParameters parameters)
            {
                lock (this.Placed)
                    this.Placed.Add(parameters);
                return TradingOperationResult.CreateSuccess(parameters.RequestId, "O" + parameters.RequestId);
            }

            /// <summary>
            /// One long position of 2 on the 100 put in account E1; the close test reads it in the
            /// position cell and then closes it.
            /// </summary>
            public override IList<MessageOpenPosition> GetPositions(CancellationToken token) => new List<MessageOpenPosition>
            {
                new MessageOpenPosition("EV-P100") { PositionId = "P1", AccountId = "E1", Side = Side.Buy, Quantity = 2, OpenPrice = 3 },
            };

            /// <summary>
            /// Records the close and reports success with the position's own id.
            /// </summary>
            public override TradingOperationResult ClosePosition(ClosePositionRequestParameters parameters)
            {
                lock (this.Closed)
                    this.Closed.Add(parameters);
                return TradingOperationResult.CreateSuccess(parameters.RequestId, parameters.Position.Id);
            }

            /// <summary>
            /// Builds one option on EV whose serie name alone picks its expiration, so the Later
            /// serie expires after the Sooner one. Lots run 1 to 10 in steps of 1, which makes the
            /// default quantity 1 and 1.5 off the step.
            /// </summary>
            private static MessageSymbol Option(string id, OptionType type, double strike, string serie) => new MessageSymbol(id)
            {
                Name = id, SymbolType = SymbolType.Option, ExchangeId = "EX", UnderlierId = "EV", OptionType = type, StrikePrice = strike, OptionSerieId = serie,
                ExpirationDate = serie == "Later" ? new DateTime(2027, 3, 19) : new DateTime(2027, 1, 15), QuotingCurrencyAssetID = "USD",
                VariableTickList = new List<VariableTick> { new VariableTick(0.05, 0.05) }, MinLot = 1, MaxLot = 10, LotStep = 1,
            };
        }

        /// <summary>
        /// The vendor factory is registered under the given name, so each test passes a distinct
        /// name to get its own vendor. The symbol lookup comes last because EV of this connection
        /// must already be loaded by Connect. Lot display is turned off so quantities are read as
        /// plain numbers.
        /// </summary>
        private static (Connection, OptionsVendor, NativeWindow, Table) OpenOnBroker(string name)
        {
            var vendor = new OptionsVendor();
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = name }, () => vendor);
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = name, VendorName = name });
            Assert.True(connection.Connect().Success);
            Application.Instance.Settings.SetSettingValue("DisplayQuantityInLots", false);
            var window = PluginWindows.Open<Panel>();
            var table = window.RenderingControls.Select(c => c.Renderer).OfType<Table>().Single();
            window.Plugin.CurrentSymbol = Core.Instance.Symbols.Single(s => s.Connection == connection && s.Id == "EV");
            return (connection, vendor, window, table);
        }

        [Fact]
        public void ShowsTheLatestSeriesStrikesAndBuysTheClickedCallAtItsAskOnceConfirmed()
        {
            var (connection, vendor, window, table) = OpenOnBroker("EventTradingBroker");
            try
            {
                // One row per strike of the latest serie, highest first, the call on the left and the put on the right.
                var rows = table.RowsArray.ToList();
                // Each row's data object is a (put, call) pair and either side may be null, so the
                // strike is taken from the call or else the put: 105 has only a call and 95 only a
                // put.
                Assert.Equal(new[] { 105.0, 100, 95 }, rows.Select(r => { var (p, c) = (Tuple<Symbol, Symbol>)r.item.DataObject; return (c ?? p).StrikePrice; }));
                var row100 = rows[1];
                // Row 1 is strike 100, the only strike with both sides.
                var (put, call) = (Tuple<Symbol, Symbol>)row100.item.DataObject;
                Assert.Equal(("EV-P100", "EV-C100"), (put.Id, call.Id));

                // Bid 2.40 and ask 2.50; column 1 is the call's ask cell, and its raw value
                // (Item1) must follow this quote.
                vendor.Push(new Quote("EV-C100", 2.40, 5, 2.50, 5, DateTime.UtcNow));
                Assert.Equal(2.50, row100.item.GetCellValue(1).Item1);

                // The user clicks the call's ask and confirms: one buy limit order of the default quantity (the symbol's
                // minimum lot) at the ask.
                Assert.True(table.ClickCellButton(row100, 1));
                // The click only raises a confirmation box; nothing is sent until the box is
                // answered.
                var box = Application.Instance.Notifications.MessageBoxes.Last();
                Application.Instance.Notifications.Answer(box, MessageBoxResult.Yes);
                // Waits up to five seconds for the order; Assert.Single below also fails if the
                // click sent two orders.
                SpinWait.SpinUntil(() => { lock (vendor.Placed) return vendor.Placed.Count > 0; }, TimeSpan.FromSeconds(5));
                PlaceOrderRequestParameters order;
                lock (vendor.Placed)
                    order = Assert.Single(vendor.Placed);
                // Quantity 1.0 is the option's MinLot and price 2.50 is the ask just quoted.
                Assert.Equal(("EV-C100", Side.Buy, 1.0, 2.50, OrderType.Limit), (order.Symbol.Id, order.Side, order.Quantity, order.Price, order.OrderTypeId));
            }
            finally
            {
                // Closing the window before disconnecting leaves no panel subscribed to this
                // connection.
                window.Close();
                connection.Disconnect();
            }
        }

        [Fact]
        public void ClosesThePutsPositionOfTheSelectedAccountOnlyOnYesAndRefusesAQuantityOffTheLotStep()
        {
            var (connection, vendor, window, table) = OpenOnBroker("EventTradingCloser");
            try
            {
                // Position cells follow the panel's current account, so the account is set before
                // any cell is read.
                window.Plugin.CurrentAccount = Core.Instance.Accounts.Single(a => a.Connection == connection);
                var row100 = table.RowsArray[1];
                // Column 8 of strike 100 shows the put position's quantity as text: 2.
                Assert.Equal("2", row100.item.GetCellValue(8).Item2);

                // Column 12 is the put's close button. The first answer is No, so only the second
                // click, answered Yes, may record a close.
                Assert.True(table.ClickCellButton(row100, 12));
                Application.Instance.Notifications.Answer(Application.Instance.Notifications.MessageBoxes.Last(), MessageBoxResult.No);
                Assert.True(table.ClickCellButton(row100, 12));
                Application.Instance.Notifications.Answer(Application.Instance.Notifications.MessageBoxes.Last(), MessageBoxResult.Yes);
                // Exactly one close shows the No answer sent nothing; its quantity is the whole
                // position, 2.
                SpinWait.SpinUntil(() => { lock (vendor.Closed) return vendor.Closed.Count > 0; }, TimeSpan.FromSeconds(5));
                lock (vendor.Closed)
                    Assert.Equal(("P1", 2.0), (Assert.Single(vendor.Closed).Position.Id, vendor.Closed[0].CloseQuantity));

                // A default quantity of 1.5 lots is no multiple of the lot step (1): no question, no order.
                vendor.Push(new Quote("EV-C100", 2.40, 5, 2.50, 5, DateTime.UtcNow));
                // A quantity of 1.5 with lot step 1 is not a multiple, so the click must stop
                // before any confirmation.
                window.Plugin.Settings = new List<SettingItem> { new SettingItemDouble(App.Resources.TextResources.na_quantity, 1.5) };
                // Comparing the box count before and after the click shows that no question was
                // asked.
                int boxes = Application.Instance.Notifications.MessageBoxes.Count;
                Assert.True(table.ClickCellButton(row100, 1));
                Assert.Equal(boxes, Application.Instance.Notifications.MessageBoxes.Count);
                // The error text is the localized not-a-multiple message followed by the step, 1;
                // Errors is read under its own lock.
                lock (Application.Instance.Notifications.Errors)
                    Assert.StartsWith(App.Resources.TextResources.terr_quantityNotMultipleStep + "1", Application.Instance.Notifications.Errors.Last().Item1);
                lock (vendor.Placed)
                    Assert.Empty(vendor.Placed);
            }
            finally
            {
                window.Close();
                connection.Disconnect();
            }
        }

        [Fact]
        public void BuysOnTheSelectedAccountAndIgnoresTheMissingSideOfAStrike()
        {
            var (connection, vendor, window, table) = OpenOnBroker("EventTradingAccounts");
            try
            {
                // Strike 105 has no put: its put button does nothing.
                Assert.True(table.ClickCellButton(table.RowsArray[0], 7));
                // A second account pushed after connect; the panel is switched to it, so the order
                // must carry E2 and not E1.
                vendor.Push(new MessageAccount { AccountId = "E2", AccountName = "E2", AssetId = "USD", Balance = 1000 });
                window.Plugin.CurrentAccount = Core.Instance.Accounts.Single(a => a.Connection == connection && a.Id == "E2");
                vendor.Push(new Quote("EV-C100", 2.40, 5, 2.50, 5, DateTime.UtcNow));
                // Row 1 is strike 100 and column 1 is the call's ask, 2.50.
                Assert.True(table.ClickCellButton(table.RowsArray[1], 1));
                Application.Instance.Notifications.Answer(Application.Instance.Notifications.MessageBoxes.Last(), MessageBoxResult.Yes);
                SpinWait.SpinUntil(() => { lock (vendor.Placed) return vendor.Placed.Count > 0; }, TimeSpan.FromSeconds(5));
                lock (vendor.Placed)
                    Assert.Equal("E2", Assert.Single(vendor.Placed).Account.Id);
            }
            finally
            {
                window.Close();
                connection.Disconnect();
            }
        }
    }
}
