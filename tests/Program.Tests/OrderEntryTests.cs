/*
 * Drives the order entry module's screens through the platform's plug-in windows and checks what
 * reaches the broker. Each test either places market orders on the shared fixture's symbol and
 * account, or registers its own BrokerVendor under a distinct vendor name, connects it, and opens
 * a screen for the position, order or symbol that vendor reports. User actions are simulated by
 * raising change and click events on the window browser's element ids. Results are read back from
 * the vendor's recorded request lists, from the platform's positions, or from its error
 * notifications. The DisplayQuantityInLots setting is switched off before each screen opens,
 * because the asserted quantity texts are read with it off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer.Integration;
using OrderEntryPanel;
using PlatformHost;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using Xunit;
using static Program.Tests.PluginWindows;

namespace Program.Tests
{
    /// <summary>The order entry's screens (037) opened as the platform opens them, on the 103 connection.</summary>
    public class OrderEntryTests : IClassFixture<SyteNoFixture>
    {
        /// <summary>
        /// The fixture shared by every test of this class; it supplies the symbol, account,
        /// connection and exchange that the tests trade on.
        /// </summary>
        private readonly SyteNoFixture f;

        /// <summary>
        /// xUnit passes the same fixture instance to each test of the class, so positions left by
        /// one test are still there for the next.
        /// </summary>
        public OrderEntryTests(SyteNoFixture fixture) => this.f = fixture;

        /// <summary>The module's own name of a parameter or setting (its Values).</summary>
        private static string Value(string name) => (string)typeof(ModifyPositionScreen).Assembly.GetType("OrderEntryPanel.Values").GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);

        /// <summary>
        /// Places an order on the fixture's symbol and account and fails the test at once unless
        /// the platform accepts it. The trigger price defaults to NaN, so market orders carry no
        /// trigger.
        /// </summary>
        private void Place(Side side, string orderTypeId, double quantity, double trigger = double.NaN)
        {
            var result = Core.Instance.PlaceOrder(new PlaceOrderRequestParameters
            {
                Symbol = this.f.Symbol, Account = this.f.Account, Side = side, OrderTypeId = orderTypeId, Quantity = quantity, TriggerPrice = trigger,
            });
            // Success only means the request was accepted. The fill and the position it creates
            // arrive later, which is why callers poll with WaitFor before reading them.
            Assert.Equal(TradingOperationResultStatus.Success, result.Status);
        }

        [Fact]
        public void ModifyPositionScreenShowsThePositionAndCloses()
        {
            // The setting is looked up by the module's own name, so the position quantity appears
            // as the plain "2" that is compared below.
            Application.Instance.Settings.SetSettingValue(Value("DisplayQuantityInLots"), false);
            Place(Side.Buy, OrderType.Market, 2);
            // The position is built asynchronously from the fill, so the test polls until a
            // position of quantity 2 exists. Single on the next line then requires that it is the
            // only position on this symbol.
            SyteNoFixture.WaitFor(() => Core.Instance.Positions.Any(p => p.Symbol == this.f.Symbol && p.Quantity == 2));
            var position = Core.Instance.Positions.Single(p => p.Symbol == this.f.Symbol);

            // The position is handed over under the parameter key the module itself defines, read
            // through Value, so the key is never spelled out here.
            var window = Open<ModifyPositionScreen>(new PluginParameters { [Value("PositionParamKey")] = position });
            window.Pump();
            // The info rows show the position as its screen opens (rows in the view's order).
            HtmlElementState Row(string label) => window.Browser[window.Browser.Elements.Single(e => e.Key.EndsWith("_label") && e.Value.Values.GetValueOrDefault("InnerHtml") == label).Key.Replace("_label", "_value")];
            // Row finds the label element whose InnerHtml is the given text and reads the element
            // with the same id, with "_value" in place of "_label". For example, a label "x_label"
            // with text "Side:" yields the element "x_value". The expected account and symbol
            // texts come from the fixture's connection.
            Assert.Equal(new[] { "DEMO-7", position.Id, "ESZ6", "buy", "2" },
                new[] { "Account:", "Order Id:", "Symbol:", "Side:", "Position:" }.Select(l => Row(l).Values["InnerHtml"]));
            // A buy side is marked with the "blue" class on its value element.
            Assert.Contains("blue", Row("Side:").Classes);
            // Cancel is handled by the page and closes the window straight away.
            Assert.True(window.Browser.RaiseEvent("cancelButton", "click"));
            Assert.True(window.IsClosed);
        }
        /// <summary>A broker that holds a long position with a stop order below it and keeps the modify requests it gets.</summary>
        private sealed class BrokerVendor : Vendor
        {
            /// <summary>
            /// Every ModifyOrder call is recorded in arrival order; the tests assert that exactly
            /// one arrives.
            /// </summary>
            public readonly List<ModifyOrderRequestParameters> Modified = new List<ModifyOrderRequestParameters>();
            /// <summary>
            /// When false, GetAllowedOrderTypes reports only the stop type.
            /// </summary>
            public bool OffersMarket = true;

            /// <summary>
            /// One ES symbol with a single 0.25 tick. Because of this tick, moving the stop from 99
            /// to 98.75 is "a tick lower". Lots run from 1 to 100 in steps of 1.
            /// </summary>
            public override IList<MessageSymbol> GetSymbols(CancellationToken token) => new List<MessageSymbol>
            {
                new MessageSymbol("ES") { Name = "ES", QuotingCurrencyAssetID = "USD", VariableTickList = new List<VariableTick> { new VariableTick(0.25, 12.5) }, MinLot = 1, MaxLot = 100, LotStep = 1 },
            };

            public override IList<MessageAccount> GetAccounts(CancellationToken token) => new List<MessageAccount> { new MessageAccount { AccountId = "A1", AccountName = "A1", AssetId = "USD", Balance = 1000 } };

            /// <summary>
            /// Market comes first when offered, and Stop is always appended. For example,
            /// OffersMarket = false yields [Stop] only.
            /// </summary>
            public override IList<OrderType> GetAllowedOrderTypes(CancellationToken token) => 
                (this.OffersMarket ? new OrderType[] { new MarketOrderType(TimeInForce.GTC) } : new OrderType[0]).Append(new StopOrderType(TimeInForce.GTC)).ToList();

            /// <summary>
            /// A long position of 2 opened at 100; it is the position that OpenOnBroker looks up.
            /// </summary>
            public override IList<MessageOpenPosition> GetPositions(CancellationToken token) => new List<MessageOpenPosition>
            {
                new MessageOpenPosition("ES") { PositionId = "P1", AccountId = "A1", Side = Side.Buy, Quantity = 2, OpenPrice = 100 },
            };

            /// <summary>
            /// A sell stop SL1 for the full 2 at trigger 99. The modify-position screen shows it as
            /// the position's stop loss, and it is the only working order the vendor reports.
            /// </summary>
            public override IList<MessageOpenOrder> GetPendingOrders(CancellationToken token) => new List<MessageOpenOrder>
            {
                new MessageOpenOrder("ES") { OrderId = "SL1", AccountId = "A1", Side = Side.Sell, OrderTypeId = OrderType.Stop, TotalQuantity = 2, Price = 99, TriggerPrice = 99, Status = OrderStatus.Opened, TimeInForce = TimeInForce.GTC },
            };

            /// <summary>
            /// Collects requests that arrive through SendCustomRequest, such as the
            /// convert-position request.
            /// </summary>
            public readonly List<RequestParameters> Custom = new List<RequestParameters>();

            public override void SendCustomRequest(RequestParameters parameters)
            {
                // The add is made under the list's lock, and the test polls the list under the
                // same lock.
                lock (this.Custom)
                    this.Custom.Add(parameters);
            }

            public readonly List<CancelOrderRequestParameters> Cancelled = new List<CancelOrderRequestParameters>();

            public override TradingOperationResult CancelOrder(CancelOrderRequestParameters parameters)
            {
                lock (this.Cancelled)
                    this.Cancelled.Add(parameters);
                // The result echoes the request id and the cancelled order's id.
                return TradingOperationResult.CreateSuccess(parameters.RequestId, parameters.Order.Id);
            }

            public override TradingOperationResult ModifyOrder(ModifyOrderRequestParameters parameters)
            {
                this.Modified.Add(parameters);
                return TradingOperationResult.CreateSuccess(parameters.RequestId, parameters.OrderId);
            }
        }

        /// <summary>Connects the broker and opens the modify-position screen for its position.</summary>
        private static (Connection, NativeWindow) OpenOnBroker(BrokerVendor vendor, string name)
        {
            // The factory returns this exact vendor instance, so the test can inspect its recorded
            // requests afterwards. Each caller passes its own name.
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = name }, () => vendor);
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = name, VendorName = name });
            // Connecting loads the vendor's symbols, accounts, positions and orders into Core, and
            // the lookup below relies on this.
            Assert.True(connection.Connect().Success);
            Application.Instance.Settings.SetSettingValue(Value("DisplayQuantityInLots"), false);
            // The vendor reports exactly one position, so Single by connection finds it.
            var position = Core.Instance.Positions.Single(p => p.Connection == connection);
            var window = Open<ModifyPositionScreen>(new PluginParameters { [Value("PositionParamKey")] = position });
            window.Pump();
            // The connection is returned so the caller can disconnect it in its finally block.
            return (connection, window);
        }

        [Fact]
        public void ModifyPositionScreenMovesTheStopLossOfThePosition()
        {
            var vendor = new BrokerVendor();
            var (connection, window) = OpenOnBroker(vendor, "OrderEntryBroker");
            try
            {
                // The stop loss shows the stop order's trigger price; the user sets it a tick lower and applies.
                Assert.Equal("99", window.Browser["StopLossValueControllerNameSuffix_value"].Values["SetValue"]);
                // "98.75" is one 0.25 tick below the stop's trigger of 99.
                window.Browser.RaiseEvent("StopLossValueControllerNameSuffix_value", "change", "98.75");
                Assert.True(window.Browser.RaiseEvent("okButton", "click"));
                var modify = Assert.Single(vendor.Modified);
                // Applying sends a modify for the stop order SL1 itself, which keeps its Stop type
                // and carries the new trigger.
                Assert.Equal(("SL1", OrderType.Stop, 98.75), (modify.OrderId, modify.OrderTypeId, modify.TriggerPrice));
                Assert.True(window.IsClosed);
            }
            finally
            {
                // Disconnecting in finally releases this test's connection even when an assertion
                // fails.
                connection.Disconnect();
            }
        }
        [Fact]
        public void ModifyPositionScreenRefusesWhenTheConnectionHasNoMarketTypeToCheckWith()
        {
            // The changes are checked as a quick market order of the position's size: without one nothing is sent.
            var vendor = new BrokerVendor { OffersMarket = false };
            var (connection, window) = OpenOnBroker(vendor, "OrderEntryBrokerNoMarket");
            try
            {
                window.Browser.RaiseEvent("StopLossValueControllerNameSuffix_value", "change", "98.75");
                window.Browser.RaiseEvent("okButton", "click");
                // The vendor gets no modify, the screen stays open, and an error notification with
                // this message text is raised.
                Assert.Empty(vendor.Modified);
                Assert.False(window.IsClosed);
                Assert.Contains(Application.Instance.Notifications.Errors, e => e.Message == "NO_RELEVANT_SL_TP");
            }
            finally
            {
                connection.Disconnect();
            }
        }
            [Fact]
        public void BidAskBoxShowsTheSymbolsQuoteAndHandsOnTheClickedPrice()
        {
            // The panel's bid/ask box (the panel itself is not in the build yet), bound to the 103 connection's symbol.
            var browser = new NativeBrowser();
            // The controller is loaded from the module's assembly by name and built with the
            // browser and the id prefix "bidAsk". All of its elements carry that prefix.
            var type = typeof(ModifyPositionScreen).Assembly.GetType("OrderEntryPanel.ViewControllers.BidAskViewController");
            var box = (TradingPlatform.PresentationLayer.Plugins.ViewControllers.ViewController)Activator.CreateInstance(type, browser, "bidAsk");
            var clicked = new List<object>();
            // Whatever the controller passes to its price command is collected in clicked.
            type.GetProperty("SetPriceCommand").SetValue(box, new TradingPlatform.BusinessLayer.DataBinding.Commands.BindingCommand(clicked.Add));
            box.Initialize();
            var symbol = this.f.Symbol;
            type.GetProperty("Symbol", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(box, symbol);
            var ids = browser.Elements.Keys.Where(k => k.StartsWith("bidAsk")).ToList();
            // Three elements carry the prefix; their texts below show the bid, the ask and the
            // spread.
            Assert.Equal(3, ids.Count);

            // The quote is set on the exchange, and the test waits until the platform's symbol
            // reports it before refreshing the box.
            this.f.Exchange.SetQuote("CON.ES.Z26", new SyteNoServer.QuoteData { Bid = 98.5, Ask = 99.25 });
            SyteNoFixture.WaitFor(() => symbol.Bid == 98.5 && symbol.Ask == 99.25);
            // RefreshIfChanged is invoked directly to push the new quote into the elements without
            // a timer.
            type.GetMethod("RefreshIfChanged").Invoke(box, null);
            var texts = ids.Select(id => browser[id].Values["Text"]).ToList();
            Assert.Contains(symbol.FormatPrice(98.5), texts);
            Assert.Contains(symbol.FormatPrice(99.25), texts);
            // The spread is 99.25 − 98.5 = 0.75, formatted with two decimals in the current
            // culture.
            Assert.Contains(0.75.ToString("F2", System.Globalization.CultureInfo.CurrentCulture), texts);

            // A click on the bid hands the bid price type to the panel's command; any other price box the ask.
            var bidId = ids[texts.IndexOf(symbol.FormatPrice(98.5))];
            // The bid element is found by the index of the text showing the formatted bid.
            Assert.True(browser.RaiseEvent(bidId, "click"));
            // Exactly one value reached the command: PriceType.Bid.
            Assert.Equal(new object[] { PriceType.Bid }, clicked);
            box.Dispose();
        }
        [Fact]
        public void ModifyOrderScreenChangesTheOrdersPrice()
        {
            var vendor = new BrokerVendor();
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = "OrderEntryModifyOrder" }, () => vendor);
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = "OrderEntryModifyOrder", VendorName = "OrderEntryModifyOrder" });
            Assert.True(connection.Connect().Success);
            try
            {
                Application.Instance.Settings.SetSettingValue(Value("DisplayQuantityInLots"), false);
                // The vendor's only working order is the stop SL1.
                var order = Core.Instance.Orders.Single(o => o.Connection == connection);
                // The screen is opened for the order (its parameter is the module's hidden key, which gives its own name).
                var window = Open<ModifyOrderScreen>(new PluginParameters { ["쓝"] = order });
                window.Pump();
                // The order's settings show its trigger price; the user moves it a tick lower and confirms.
                Assert.Equal("99", window.Browser["TriggerPrice_value"].Values["SetValueString"]);
                window.Browser.RaiseEvent("TriggerPrice_value", "change", "98.75");
                Assert.True(window.Browser.RaiseEvent("okButton", "click"));
                var modify = Assert.Single(vendor.Modified);
                // The modify keeps the order's id, its Stop type and its full quantity of 2, and
                // carries only the new trigger of 98.75.
                Assert.Equal(("SL1", OrderType.Stop, 98.75, 2.0), (modify.OrderId, modify.OrderTypeId, modify.TriggerPrice, modify.Quantity));
                Assert.True(window.IsClosed);
            }
            finally
            {
                connection.Disconnect();
            }
        }
        [Fact]
        public void EmbeddedOrderEntryPanelCancelsTheSymbolsOrdersWithItsButton()
        {
            var vendor = new BrokerVendor();
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = "OrderEntryEmbedded" }, () => vendor);
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = "OrderEntryEmbedded", VendorName = "OrderEntryEmbedded" });
            Assert.True(connection.Connect().Success);
            try
            {
                Application.Instance.Settings.SetSettingValue(Value("DisplayQuantityInLots"), false);
                var symbol = Core.Instance.Symbols.Single(s => s.Connection == connection);
                // The panel gets its symbol under the platform's symbol-linking key, as a linked
                // panel would.
                var window = Open<EmbeddedOrderEntryPanel>(new PluginParameters { [Plugin.SymbolLinkingKey] = symbol });
                window.Pump();
                // The panel that hosts it runs a quick button's action by its id: "cancel all" cancels the working
                // orders of the panel's symbol and account.
                ((EmbeddedOrderEntryPanel)window.Plugin).ExecuteAction = "CancelAllOrdersButtonAction";
                // The cancel reaches the vendor asynchronously, so the test polls its list under
                // the same lock that CancelOrder takes.
                SyteNoFixture.WaitFor(() => { lock (vendor.Cancelled) return vendor.Cancelled.Count == 1; });
                // SL1 is the vendor's only working order, so it is the one that gets cancelled.
                Assert.Equal("SL1", vendor.Cancelled[0].Order.Id);
            }
            finally
            {
                connection.Disconnect();
            }
        }
        [Fact]
        public void ConvertPositionScreenSendsTheConvertRequestForTheProduct()
        {
            var vendor = new BrokerVendor();
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = "OrderEntryConvert" }, () => vendor);
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = "OrderEntryConvert", VendorName = "OrderEntryConvert" });
            Assert.True(connection.Connect().Success);
            try
            {
                Application.Instance.Settings.SetSettingValue(Value("DisplayQuantityInLots"), false);
                var position = Core.Instance.Positions.Single(p => p.Connection == connection);
                // The product code "MIS" is passed under "ProductParamName" beside the position.
                var window = Open<SymphonyConvertPositionScreen>(new PluginParameters { [Value("PositionParamKey")] = position, ["ProductParamName"] = "MIS" });
                window.Pump();
                // The user converts one of the two lots into the product that the caller named.
                window.Browser.RaiseEvent("quantity_value", "change", "1");
                Assert.True(window.Browser.RaiseEvent("okButton", "click"));
                Assert.True(window.IsClosed);
                // The convert request arrives through SendCustomRequest after the window closes,
                // so the test polls for it.
                SyteNoFixture.WaitFor(() => { lock (vendor.Custom) return vendor.Custom.Count == 1; });
                var request = Assert.IsType<ConvertPositionRequestParameters>(vendor.Custom[0]);
                // The request names the position, a close quantity of 1 of the 2 lots, and the
                // product passed at opening.
                Assert.Equal((position, 1.0, "MIS"), (request.Position, request.CloseQuantity, request.ProductCode));
            }
            finally
            {
                connection.Disconnect();
            }
        }
    }

    /// <summary>The close-position screen (037) on its own 103 connection (its position is its own).</summary>
    public class ClosePositionScreenTests : IClassFixture<SyteNoFixture>
    {
        /// <summary>
        /// This class has its own fixture instance, so its position is separate from
        /// OrderEntryTests.
        /// </summary>
        private readonly SyteNoFixture f;

        public ClosePositionScreenTests(SyteNoFixture fixture) => this.f = fixture;

        [Fact]
        public void ClosePositionScreenClosesThePartTheUserEnters()
        {
            Application.Instance.Settings.SetSettingValue("DisplayQuantityInLots", false);
            // A market buy of 3 creates the position this screen closes part of.
            var placed = Core.Instance.PlaceOrder(new PlaceOrderRequestParameters { Symbol = this.f.Symbol, Account = this.f.Account, Side = Side.Buy, OrderTypeId = OrderType.Market, Quantity = 3 });
            Assert.Equal(TradingOperationResultStatus.Success, placed.Status);
            SyteNoFixture.WaitFor(() => Core.Instance.Positions.Any(p => p.Symbol == this.f.Symbol && p.Quantity == 3));
            var position = Core.Instance.Positions.Single(p => p.Symbol == this.f.Symbol);

            var window = Open<ClosePositionScreen>(new PluginParameters { ["PositionParamKey"] = position });
            window.Pump();
            // The quantity starts at the whole position; the user enters one lot and clicks Close.
            Assert.Equal("3", window.Browser["quantity_value"].Values["SetValue"]);
            // The confirm button's text is "Close".
            Assert.Equal("Close", window.Browser["okButton"].Values["SetText"]);
            window.Browser.RaiseEvent("quantity_value", "change", "1");
            Assert.True(window.Browser.RaiseEvent("okButton", "click"));
            Assert.True(window.IsClosed);
            // Closing 1 of 3 leaves 2. The side stays Buy, so only part of the position was closed
            // and it was not reversed.
            SyteNoFixture.WaitFor(() => position.Quantity == 2);
            Assert.Equal(Side.Buy, position.Side);
        }
    }
}
