/*
 * Drives the option analytics panel's parts against an in-process broker that lists one underlier,
 * "OA", and one serie of six options on it: a call and a put at strikes 95, 100 and 105, sixty
 * days out. Each test registers its own vendor name through Connect and keeps the vendor so it can
 * push quotes, lasts, trades and positions into the platform. Because the pushed data reaches the
 * Symbol objects later, each test spins until it shows before acting. The tests then exercise a
 * desk, analyzer, smile, processor, popup or panel window, and disconnect in a finally block.
 * Paper orders live in a PaperRequestManager that an OptionAnalyticsProcessor fills. The trading
 * vendor records real orders and closes in lists that writers and readers both lock.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using OptionAnalyticsPanel;
using OptionAnalyticsPanel.Business;
using OptionAnalyticsPanel.InnerRenderers;
using OptionAnalyticsPanel.Items;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Options;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;
using TradingPlatform.PresentationLayer.Plugins.Renderers.OptionsAnalyserChart;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;
using Xunit;

namespace Program.Tests
{
    /// <summary>The option analytics panel (059): its option desk on a broker with an option serie.</summary>
    public class OptionAnalyticsTests
    {
        /// <summary>A broker with an underlier and one option serie of it (calls and puts at three strikes).</summary>
        private class OptionsVendor : Vendor
        {
            /// <summary>
            /// Exposes the protected PushMessage so a test can feed quotes, lasts, trades and
            /// positions as if the broker had sent them. Callers wait with SpinWait for the effect
            /// rather than reading it back at once.
            /// </summary>
            public void Push(Message message) => this.PushMessage(message);

            /// <summary>
            /// The only asset. The underlier, every option and the account name it as their
            /// currency, so all prices in these tests are in one unit.
            /// </summary>
            public override IList<MessageAsset> GetAssets(CancellationToken token) => new List<MessageAsset> { new MessageAsset { Id = "USD", Name = "USD", MinimumChange = 0.01 } };

            /// <summary>
            /// A single exchange, "EX", which every symbol below refers to by id.
            /// </summary>
            public override IList<MessageExchange> GetExchanges(CancellationToken token) => new List<MessageExchange> { new MessageExchange { Id = "EX", ExchangeName = "EX" } };

            /// <summary>
            /// The underlier comes first, marked with AvailableOptions Present, followed by the six
            /// options from Option. Tests that read desk rows expect them sorted by strike (95,
            /// 100, 105), not in this list's order.
            /// </summary>
            public override IList<MessageSymbol> GetSymbols(CancellationToken token) => new List<MessageSymbol>
            {
                new MessageSymbol("OA")
                {
                    Name = "OA", SymbolType = SymbolType.Futures, ExchangeId = "EX", QuotingCurrencyAssetID = "USD", AvailableOptions = AvailableDerivatives.Present,
                    VariableTickList = new List<VariableTick> { new VariableTick(0.01, 0.01) },
                },
                Option("OA-C95", OptionType.Call, 95), Option("OA-P95", OptionType.Put, 95),
                Option("OA-C100", OptionType.Call, 100), Option("OA-P100", OptionType.Put, 100),
                Option("OA-C105", OptionType.Call, 105), Option("OA-P105", OptionType.Put, 105),
            };

            /// <summary>
            /// One account, "A1". The trades and positions pushed later name "A1", so they land on
            /// it.
            /// </summary>
            public override IList<MessageAccount> GetAccounts(CancellationToken token) => new List<MessageAccount> { new MessageAccount { AccountId = "A1", AccountName = "A1", AssetId = "USD", Balance = 1000 } };

            /// <summary>
            /// Only a limit order type is offered here. The analyzer test connects a
            /// TradingOptionsVendor when it needs a broker that takes market orders.
            /// </summary>
            public override IList<OrderType> GetAllowedOrderTypes(CancellationToken token) => new List<OrderType> { new LimitOrderType(TimeInForce.Day) };

            /// <summary>
            /// Every option gets the same OptionSerieId and an expiration sixty days after today's
            /// UTC date. GetOptionSeries therefore yields a single serie, and time to expiry is
            /// about sixty days whenever the symbols are fetched. Lots run from 1 to 10 in steps of
            /// 1.
            /// </summary>
            private static MessageSymbol Option(string id, OptionType type, double strike) => new MessageSymbol(id)
            {
                Name = id, SymbolType = SymbolType.Options, ExchangeId = "EX", UnderlierId = "OA", OptionType = type, StrikePrice = strike, OptionSerieId = "OA-M",
                ExpirationDate = DateTime.UtcNow.Date.AddDays(60), QuotingCurrencyAssetID = "USD",
                VariableTickList = new List<VariableTick> { new VariableTick(0.01, 0.01) }, MinLot = 1, MaxLot = 10, LotStep = 1,
            };
        }

        /// <summary>The same broker that also trades: market orders, its orders and closes recorded.</summary>
        private sealed class TradingOptionsVendor : OptionsVendor
        {
            /// <summary>
            /// Each PlaceOrder request in arrival order. PlaceOrder and the tests' reads both lock
            /// the list itself before touching it.
            /// </summary>
            public readonly List<PlaceOrderRequestParameters> Placed = new List<PlaceOrderRequestParameters>();
            /// <summary>
            /// Each ClosePosition request, guarded by the same locking rule as Placed.
            /// </summary>
            public readonly List<ClosePositionRequestParameters> Closed = new List<ClosePositionRequestParameters>();

            /// <summary>
            /// Swaps the limit type for a market type. The analyzer's market leg and the positions
            /// panel's "Place all" market buy rely on it.
            /// </summary>
            public override IList<OrderType> GetAllowedOrderTypes(CancellationToken token) => new List<OrderType> { new MarketOrderType(TimeInForce.Day) };

            /// <summary>
            /// Records the request and reports success with an order id of "O" plus the request id,
            /// so request "7" yields order "O7".
            /// </summary>
            public override TradingOperationResult PlaceOrder(PlaceOrderRequestParameters parameters)
            {
                lock (this.Placed)
                    this.Placed.Add(parameters);
                return TradingOperationResult.CreateSuccess(parameters.RequestId, "O" + parameters.RequestId);
            }

            /// <summary>
            /// Records the request and reports success under the closed position's own id, so the
            /// test can match "P1".
            /// </summary>
            public override TradingOperationResult ClosePosition(ClosePositionRequestParameters parameters)
            {
                lock (this.Closed)
                    this.Closed.Add(parameters);
                return TradingOperationResult.CreateSuccess(parameters.RequestId, parameters.Position.Id);
            }
        }

        /// <summary>
        /// Registers a factory that returns the same vendor instance, so the caller can keep
        /// pushing through it after the connection exists. The connection must connect successfully
        /// or the test fails here. Each test passes a different name because registrations and
        /// connections accumulate in the shared Core.Instance.
        /// </summary>
        private static (Connection, OptionsVendor) Connect(string name, OptionsVendor vendor = null)
        {
            vendor ??= new OptionsVendor();
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = name }, () => vendor);
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = name, VendorName = name });
            Assert.True(connection.Connect().Success);
            return (connection, vendor);
        }

        /// <summary>
        /// Core.Instance.Symbols holds the symbols of every test's connection, all with the same
        /// ids, so filtering by connection picks this broker's copy. Single throws if the id is
        /// missing on that connection.
        /// </summary>
        private static Symbol Get(Connection connection, string id) => Core.Instance.Symbols.Single(s => s.Connection == connection && s.Id == id);

        /// <summary>
        /// Builds a vertical option desk over a paper processor and loads the serie's three
        /// strikes. It then checks four things: the row layout, the call's bid cell, the values
        /// computed on a tick, and the in-the-money marking at 101. Finally it checks that editing
        /// the call's paper cell turns into a paper buy at the ask.
        /// </summary>
        [Fact]
        public void OptionDeskShowsTheSerieChainWithGreeksAndTurnsAnEditedQuantityIntoAPaperOrder()
        {
            var (connection, vendor) = Connect("OptionDeskBroker");
            var window = new NativeWindow(new PluginInfo { Name = "OptionDesk" }) { Size = new Size(1200, 400) };
            // The desk hands edited paper quantities to this processor. The request it makes is
            // read back from processor.PaperManager.Requests at the end.
            var processor = new OptionAnalyticsProcessor(new PaperRequestManager());
            var desk = new VerticalOptionDesk(window, processor);
            try
            {
                // Initialize runs before any property is set, the same order every renderer test
                // here follows.
                desk.Initialize();
                // Black-Scholes-Merton with the mid price as input. For the call quoted 4.9 / 5.1,
                // the model solves from 5.0.
                desk.PricingModel = PriceModel.CreateModel(PriceModels.BlackScholesMerton);
                desk.IVCalculationPrice = OptionPriceType.Mid;
                var underlier = Get(connection, "OA");
                // Assert.Single both proves there is exactly one serie and returns it for the
                // following calls.
                var serie = Assert.Single(Core.Instance.GetOptionSeries(underlier));
                desk.Series = new List<OptionSerie> { serie };
                // Assigning Series selects it as well; the desk's selection holds that serie
                // alone.
                Assert.Equal(serie, Assert.Single(desk.SelectedSeries));
                // Adds rows for the serie's six options, one row per strike with the call and put
                // paired.
                desk.AddStrikes(Core.Instance.GetStrikes(serie), serie, underlier);

                // One row per strike, lowest first: the call on the left of the strike column, the put on its right.
                var table = window.RenderingControls.Select(c => c.Renderer).OfType<OptionDeskVerticalTable>().Single();
                // The table may hold rows of other kinds, so only OptionDeskVerticalItem rows are
                // kept, in table order.
                var rows = table.RowsArray.Where(r => r.item is OptionDeskVerticalItem).ToList();
                var items = rows.Select(r => (OptionDeskVerticalItem)r.item).ToList();
                Assert.Equal(new[] { 95.0, 100, 105 }, items.Select(i => i.StrikePrice));
                // The middle row pairs the call and put struck at 100.
                Assert.Equal(("OA-C100", "OA-P100"), (items[1].CallSymbol.Id, items[1].PutSymbol.Id));

                // Quotes come in: the call's bid is shown, and on the next tick its implied volatility and greeks follow.
                vendor.Push(new Quote("OA", 100, 1, 100, 1, DateTime.UtcNow));
                // The Quote arguments run symbol, bid, bid size, ask, ask size and time. The bid
                // of 4.9 and ask of 5.1 are the values asserted below.
                vendor.Push(new Quote("OA-C100", 4.9, 3, 5.1, 4, DateTime.UtcNow));
                // Bid and ask arrive in one message, so once the ask reads 5.1 the bid is in as
                // well.
                Assert.True(SpinWait.SpinUntil(() => items[1].CallSymbol.Ask == 5.1, TimeSpan.FromSeconds(5)));
                // GetCellValue returns a tuple whose Item1 is the cell's value; column 1 of the
                // 100 row shows the call's bid.
                Assert.Equal(4.9, items[1].GetCellValue(1).Item1);
                // Columns 9 and 10 are read only after OnTick has run.
                desk.OnTick();
                // An at-the-money call worth 5.0 at price 100 with sixty days left solves to a
                // volatility near 0.31, since 5 ≈ 0.4 × 100 × σ × √(60/365). That fits the range
                // of 0.2 to 0.4 here.
                Assert.InRange((double)items[1].GetCellValue(9).Item1, 0.2, 0.4);
                // A sensitivity a little above one half, as an at-the-money call has, fits the
                // range of 0.45 to 0.65 here.
                Assert.InRange((double)items[1].GetCellValue(10).Item1, 0.45, 0.65);
                // The 95 call was never quoted, so column 9 of its row holds NaN rather than zero.
                Assert.True(double.IsNaN((double)items[0].GetCellValue(9).Item1));

                // At an underlier price of 101 the calls struck below it are in the money, the put struck above it too.
                desk.UpdateAtm(101);
                // With the underlier at 101, strikes 95 and 100 lie below it and strike 105 lies
                // above it. The row type records which side of the money each strike falls on.
                Assert.Equal(new[] { OptionDeskVerticalItemType.CallStrikeLessATM, OptionDeskVerticalItemType.CallStrikeLessATM, OptionDeskVerticalItemType.PutStrikeMoreATM },
                    items.Select(i => i.ItemType));

                // The user types 2 into the call's paper quantity: a paper buy order of the call at its ask.
                Assert.True(table.EditCell(rows[1], OptionDeskVerticalTable.CALL_PAPER_COLUMN, 2.0));
                // EditCell returning true only says the edit was taken. The request shows up in
                // the paper manager later, so the test waits up to five seconds for it.
                Assert.True(SpinWait.SpinUntil(() => processor.PaperManager.Requests.Count == 1, TimeSpan.FromSeconds(5)));
                var request = processor.PaperManager.Requests.Single();
                // A positive quantity means a buy, priced at the call's ask of 5.1 rather than the
                // typed quantity's row bid.
                Assert.Equal(("OA-C100", Side.Buy, 2.0, 5.1), (request.Symbol.Id, request.Side, request.Quantity, request.Price));
            }
            finally
            {
                // The desk is disposed before its connection goes down.
                desk.Dispose();
                connection.Disconnect();
            }
        }
    
        /// <summary>
        /// Feeds the analyzer a single paper long call through its data callback and reads two
        /// chart series. It checks the x range, the value at expiration below and above the strike,
        /// and the P/L near the strike. It then repeats the expiration check with a market order on
        /// a broker that allows market orders.
        /// </summary>
        [Fact]
        public void AnalyzerDrawsAPaperPositionsProfitAndLossAndItsValueAtExpirationAgainstTheUnderliersPrice()
        {
            var (connection, vendor) = Connect("OptionAnalyzerBroker");
            var window = new NativeWindow(new PluginInfo { Name = "OptionAnalyzer" }) { Size = new Size(800, 400) };
            // The analyzer is built on the window like the desk; its chart renderer is looked up
            // among the window's controls further down.
            var analyzer = new AnalyticsRenderer(window);
            try
            {
                analyzer.Initialize();
                var underlier = Get(connection, "OA");
                var call = Get(connection, "OA-C100");
                // Sets the underlier's last price to 100, the reference the analyzer prices
                // around.
                vendor.Push(new Last("OA", 100, 1, DateTime.UtcNow));
                vendor.Push(new Quote("OA-C100", 4.9, 3, 5.1, 4, DateTime.UtcNow));
                // Waits until both the underlier's last and the call's ask have reached the Symbol
                // objects before any chart work starts.
                Assert.True(SpinWait.SpinUntil(() => underlier.Last == 100 && call.Ask == 5.1, TimeSpan.FromSeconds(5)));

                // A paper buy of one call at 5, as the panel hands its positions to the analyzer.
                var bought = new PaperModifyRequest { Symbol = call, Side = Side.Buy, Quantity = 1, Price = 5, OrderTypeId = OrderType.Limit };
                // The analyzer asks for its inputs through this event each time UpdateChartData
                // runs. The lambda captures `bought`, so the later change of symbol and order type
                // is seen on the second update. The bought request is a limit buy of one call at
                // 5.
                analyzer.RequestChartCalculationsData += () => new ChartCalculationsData
                {
                    Underlier = underlier, Positions = new List<PositionContainer> { new PositionContainer(bought) }, MinStrike = 95, MaxStrike = 105,
                    PricingModel = PriceModel.CreateModel(PriceModels.BlackScholesMerton), IVCalculationPriceType = OptionPriceType.Mid,
                };
                // Computes the chart series from the data the handler just returned.
                analyzer.UpdateChartData();

                // Over the strikes' range around the price: the value at expiration (the second series) loses the premium
                // below the strike and gains the price's excess above it; today's P/L (the first) lies above it near the
                // strike (time value) and equals it nowhere below zero premium.
                var chart = window.RenderingControls.Select(c => c.Renderer).OfType<OptionsAnalyserChart>().Single();
                // Series[1] is today's P/L and Series[2] the value at expiration, as the comment
                // above describes; Series[0] is not read.
                var pnl = ((TerceraChartXYSeries)chart.Series[1]).data;
                var atExpiration = ((TerceraChartXYSeries)chart.Series[2]).data;
                // The x axis starts at MinStrike 95. The last point lands between 104.9 and 105,
                // so the step need not hit 105 exactly.
                Assert.InRange(pnl.First().x, 94.99, 95.01);
                Assert.InRange(pnl.Last().x, 104.9, 105);
                // At 97 the call expires worthless, leaving only the premium paid: −5, compared to
                // six decimals.
                Assert.Equal(-5, atExpiration.First(p => p.x >= 97).y, 6);
                var at104 = atExpiration.First(p => p.x >= 104);
                // Above the strike, expiration value is price − strike − premium; at 104 that is
                // 104 − 100 − 5 = −1.
                Assert.Equal(at104.x - 100 - 5, at104.y, 6);
                var atStrike = pnl.First(p => p.x >= 100);
                // At the strike, today's model value is close to the 5 paid, because the
                // volatility was solved from a mid of 5.0. The P/L therefore stays within ±0.5.
                Assert.InRange(atStrike.y, -0.5, 0.5);
                // Zip pairs the two series index by index, which assumes they share their x
                // points. Today's value never falls below the expiration value by more than 1e-6.
                Assert.True(pnl.Zip(atExpiration).All(p => p.First.y >= p.Second.y - 1e-6));

                // Bought at the market instead (from a broker that takes market orders), it pays the ask: 5.1 lost below the strike.
                var (market, marketVendor) = Connect("OptionAnalyzerMarketBroker", new TradingOptionsVendor());
                // The same request now names the option of the market-order broker and becomes a
                // market order, so the premium comes from that symbol's ask instead of the price
                // of 5.
                bought.Symbol = Get(market, "OA-C100");
                bought.OrderTypeId = OrderType.Market;
                marketVendor.Push(new Quote("OA-C100", 4.9, 3, 5.1, 4, DateTime.UtcNow));
                Assert.True(SpinWait.SpinUntil(() => bought.Symbol.Ask == 5.1, TimeSpan.FromSeconds(5)));
                // Recomputes with the changed request. The chart keeps its data, so the broker can
                // be disconnected before the final read.
                analyzer.UpdateChartData();
                market.Disconnect();
                // Below the strike the loss is now the ask of 5.1.
                Assert.Equal(-5.1, ((TerceraChartXYSeries)chart.Series[2]).data.First(p => p.x >= 97).y, 6);
            }
            finally
            {
                analyzer.Dispose();
                connection.Disconnect();
            }
        }

        /// <summary>
        /// Builds strategies from templates on a processor whose options are the whole serie. It
        /// checks the legs chosen around the money and their prices, grouping, and removal. It also
        /// checks ids across processors and the clamping of legs at the ends of the chain.
        /// </summary>
        [Fact]
        public void AStrategyTemplateAddsItsLegsAsPaperOrdersAroundTheMoneyAndIsRemovedAsAGroup()
        {
            var (connection, vendor) = Connect("OptionStrategyBroker");
            try
            {
                var underlier = Get(connection, "OA");
                var serie = Assert.Single(Core.Instance.GetOptionSeries(underlier));
                // The last price of 100 sets the money. The bids and asks of the 100 and 105 calls
                // supply the legs' prices.
                vendor.Push(new Last("OA", 100, 1, DateTime.UtcNow));
                vendor.Push(new Quote("OA-C100", 4.9, 3, 5.1, 4, DateTime.UtcNow));
                vendor.Push(new Quote("OA-C105", 2.4, 3, 2.6, 4, DateTime.UtcNow));
                // Waiting on the 105 call's bid covers the earlier pushes as well.
                Assert.True(SpinWait.SpinUntil(() => underlier.Last == 100 && Get(connection, "OA-C105").Bid == 2.4, TimeSpan.FromSeconds(5)));

                // ActiveSymbol supplies the underlier whose last price the templates measure from.
                var processor = new OptionAnalyticsProcessor(new PaperRequestManager()) { ActiveSymbol = underlier };
                // SelectedOptions maps each serie to the options a template may pick from. Later
                // steps narrow it to calls only.
                processor.SelectedOptions[serie] = Core.Instance.GetStrikes(serie);
                // Applies the template under the name "Spread" for each listed expiration that
                // matches a selected serie.
                processor.CreateStrategies("Spread", new OptionAnalyticsPanel.Strategies.BullCallSpreadStrategy(), new[] { serie.ExpirationDate });

                // A bull call spread: the call at the money bought at its ask, the next strike's call sold at its bid.
                var legs = processor.PaperManager.Requests;
                // The bought leg has quantity 1 at the ask of 5.1; the sold leg has quantity −1 at
                // the bid of 2.4. Sells carry a negative quantity.
                Assert.Equal(new[] { ("OA-C100", Side.Buy, 1.0, 5.1), ("OA-C105", Side.Sell, -1.0, 2.4) }, legs.Select(r => (r.Symbol.Id, r.Side, r.Quantity, r.Price)));
                // StrategyGroups maps a name to its groups. Each leg carries its group's GroupId
                // as StrategyId.
                var group = Assert.Single(processor.StrategyGroups["Spread"]);
                Assert.Equal(2, group.Requests.Count);
                Assert.All(legs, r => Assert.Equal(group.GroupId, r.StrategyId));

                // A template for an expiration that is not chosen adds nothing; removing the group removes its legs.
                processor.CreateStrategies("Spread", new OptionAnalyticsPanel.Strategies.BullCallSpreadStrategy(), new[] { serie.ExpirationDate.AddDays(1) });
                // An expiration one day past the serie's matches nothing, so the count stays at
                // the spread's two legs.
                Assert.Equal(2, processor.PaperManager.Requests.Count);
                // Removing by group id drops both legs, and the name's entry once it has no groups
                // left.
                processor.RemoveStrategy(group.GroupId);
                Assert.Empty(processor.PaperManager.Requests);
                Assert.False(processor.StrategyGroups.ContainsKey("Spread"));

                // A processor that rebuilds its groups from the saved legs goes on past their ids: a new group is a group of its own.
                processor.CreateStrategies("Spread", new OptionAnalyticsPanel.Strategies.BullCallSpreadStrategy(), new[] { serie.ExpirationDate });
                // The reopened processor shares the first one's paper manager and selection, so it
                // sees the saved legs of the group just created.
                var reopened = new OptionAnalyticsProcessor(processor.PaperManager) { ActiveSymbol = underlier, SelectedOptions = processor.SelectedOptions };
                reopened.ClearStrategyGroups();
                reopened.CreateStrategies("Spread", new OptionAnalyticsPanel.Strategies.BullCallSpreadStrategy(), new[] { serie.ExpirationDate });
                // Two ids means the group rebuilt from the saved legs and the newly created one
                // got different ids.
                Assert.Equal(2, reopened.StrategyGroupsByIDs.Count);

                // The underlier put ratio template sells its two puts below the bought at-the-money put.
                var ratio = new OptionAnalyticsPanel.Strategies.LongUnderlierPutRatioStrategy().Structure.Legs;
                // Only the order of the two sold legs' offsets is checked, not their values.
                Assert.True(ratio[2].ATMPriceOffset < ratio[1].ATMPriceOffset);

                // Above every strike a synthetic long sits at the highest strike, below every strike at the lowest.
                string[] Legs(double price, OptionAnalyticsPanel.Common.OptionStrategy template)
                {
                    // NewPaperRequests runs first, so each call's returned array holds only the
                    // legs that call created.
                    processor.NewPaperRequests();
                    vendor.Push(new Last("OA", price, 1, DateTime.UtcNow));
                    // The money must have moved to the new price before the template reads it.
                    Assert.True(SpinWait.SpinUntil(() => underlier.Last == price, TimeSpan.FromSeconds(5)));
                    processor.CreateStrategies("S", template, new[] { serie.ExpirationDate });
                    return processor.PaperManager.Requests.Select(r => r.Symbol.Id).ToArray();
                }
                // At 110 and at 90 the at-the-money strike clamps to the chain's ends, 105 and 95,
                // for both legs of the synthetic long.
                Assert.Equal(new[] { "OA-C105", "OA-P105" }, Legs(110, new OptionAnalyticsPanel.Strategies.SyntheticLongStrategy()));
                Assert.Equal(new[] { "OA-C95", "OA-P95" }, Legs(90, new OptionAnalyticsPanel.Strategies.SyntheticLongStrategy()));

                // A leg past the chain, or a strike without its put, is not placed.
                Assert.Equal(new[] { "OA-C105" }, Legs(110, new OptionAnalyticsPanel.Strategies.BullCallSpreadStrategy()));
                // With only calls selected, a strike has no put to offer, so a template that needs
                // one gets its call leg alone.
                processor.SelectedOptions[serie] = Core.Instance.GetStrikes(serie).Where(o => o.OptionType == OptionType.Call).ToList();
                // At 100 the synthetic long finds its call but no put, so it places only the call.
                Assert.Equal(new[] { "OA-C100" }, Legs(100, new OptionAnalyticsPanel.Strategies.SyntheticLongStrategy()));
            }
            finally
            {
                connection.Disconnect();
            }
        }
    
        /// <summary>
        /// Feeds quotes to three options and computes the smile in out-of-the-money mode. It then
        /// checks the points drawn, their percent range, their shape, and their labels.
        /// </summary>
        [Fact]
        public void SmileShowsTheImpliedVolatilityOfTheChosenSeriesOptionsByStrikeAndFiltersOutOfTheMoney()
        {
            var (connection, vendor) = Connect("OptionSmileBroker");
            var window = new NativeWindow(new PluginInfo { Name = "OptionSmile" }) { Size = new Size(800, 400) };
            // The smile renderer takes the window like the other renderers and keeps its chart
            // among the window's controls.
            var smile = new VolatilitySmileRenderer(window);
            try
            {
                smile.Initialize();
                var underlier = Get(connection, "OA");
                var serie = Assert.Single(Core.Instance.GetOptionSeries(underlier));
                smile.Series = new List<OptionSerie> { serie };
                // Loads the serie's options as the smile's strikes for the underlier.
                smile.AddStrikesForSeries(Core.Instance.GetStrikes(serie), serie, underlier);
                // The smile needs only the underlier from its data callback.
                smile.RequestChartCalculationsData += () => new ChartCalculationsData { Underlier = underlier };
                vendor.Push(new Last("OA", 100, 1, DateTime.UtcNow));
                // The wings are dearer than the middle: a smile.
                vendor.Push(new Quote("OA-P95", 2.9, 1, 3.1, 1, DateTime.UtcNow));
                // Mids are 3.0 for the 95 put, 5.0 for the 100 call and 3.5 for the 105 call; only
                // these three options are quoted.
                vendor.Push(new Quote("OA-C100", 4.9, 1, 5.1, 1, DateTime.UtcNow));
                vendor.Push(new Quote("OA-C105", 3.4, 1, 3.6, 1, DateTime.UtcNow));
                // Waits on the last quote pushed and on the underlier's last price.
                Assert.True(SpinWait.SpinUntil(() => underlier.Last == 100 && Get(connection, "OA-C105").Ask == 3.6, TimeSpan.FromSeconds(5)));

                // The mode is set before UpdateChartData, which builds the points that the tick
                // fills.
                smile.PutCallMode = OptionAnalyticsPutCallMode.OTM;
                smile.UpdateChartData(100);
                // Solves each quoted option's volatility with Black-Scholes-Merton from its mid
                // price.
                smile.Tick(PriceModel.CreateModel(PriceModels.BlackScholesMerton), OptionPriceType.Mid, 0);

                // One series for the serie: out of the money, the put at 95 and the calls at 100 and 105 (the others have
                // no quotes: no volatility), in percent.
                var chart = window.RenderingControls.Select(c => c.Renderer).OfType<TradingPlatform.PresentationLayer.Plugins.Renderers.VolatilitySmileChart.VolatilitySmileChart>().Single();
                // One series for the one serie. Unquoted options give NaN, which is dropped, and
                // the rest are sorted by strike.
                var points = ((TerceraChartXYSeries)Assert.Single(chart.Series)).data.Where(p => !double.IsNaN(p.y)).OrderBy(p => p.x).ToList();
                // Exactly the three quoted options remain.
                Assert.Equal(new[] { 95.0, 100, 105 }, points.Select(p => p.x));
                // Values lie between 10 and 100, consistent with percent rather than fractions.
                Assert.All(points, p => Assert.InRange(p.y, 10, 100));
                // Both wings sit above the middle point, the smile the quotes were chosen to
                // produce.
                Assert.True(points[0].y > points[1].y && points[2].y > points[1].y);
                // Each point's label shows that percent once (23.5 as "23.50 %").
                Assert.All(points, p => Assert.Contains(p.y.ToString("N2"), p.yStr));
            }
            finally
            {
                // The smile is disposed before its connection goes down.
                smile.Dispose();
                connection.Disconnect();
            }
        }
    
        /// <summary>
        /// Opens the panel and its mode popup, then checks the initial checkboxes. It toggles the
        /// analyzer on and the desk off and checks the resulting column layout and PositionChanged
        /// raises.
        /// </summary>
        [Fact]
        public void ModePopupShowsWhichPartsThePanelShowsAndTheUsersClicksLayThemOut()
        {
            // The panel's button can only open the popup once the popup type is registered.
            Application.Instance.RegisterPlugin(typeof(OptionAnalyticsPanel.AdditionalScreens.OptionAnalyticsPopupScreen.SelectModePopupScreen));
            var panel = NativeWindow.Open(typeof(OptionAnalyticsPanel.OptionAnalyticsPanel));
            var layout = ((OptionAnalyticsPanel.OptionAnalyticsPanel)panel.Plugin).ModeSelector;
            int changes = 0;
            // Counts PositionChanged raises, checked at the end against the two toggles.
            layout.PositionChanged += () => changes++;

            // The panel's mode button opens the popup on the panel's layout.
            panel.RenderingControls.Select(c => c.Renderer).OfType<ToolBarRenderer>().SelectMany(t => t.Items).Single(i => i.Text == "CURRENTLY SELECTED:").Click();
            // Last picks the most recently opened popup window.
            var window = Application.Instance.OpenedWindows.Last(w => w.Plugin is OptionAnalyticsPanel.AdditionalScreens.OptionAnalyticsPopupScreen.SelectModePopupScreen);
            try
            {
                // The browser reports checkbox state as the strings "true" and "false" under
                // "SetChecked".
                Assert.Equal("true", window.Browser["optionDesk_value"].Values["SetChecked"]);
                Assert.Equal("false", window.Browser["analyzer_value"].Values["SetChecked"]);

                // The desk alone spans the panel; with the analyzer checked they share it, the desk on the left.
                Assert.Equal(5, layout.OptionsDeskPosition.ColumnSpan);
                // Raising the browser's change event with true checks the analyzer as a click
                // would.
                window.Browser.RaiseEvent("analyzer_value", "change", true);
                Assert.True(layout.IsAnalyzerVisible);
                // Desk at column 0 spanning 1, analyzer from column 2 spanning 3, out of five
                // columns, with column 1 between them.
                Assert.Equal((0, 1), (layout.OptionsDeskPosition.Column, layout.OptionsDeskPosition.ColumnSpan));
                Assert.Equal((2, 3), (layout.AnalyzerPosition.Column, layout.AnalyzerPosition.ColumnSpan));
                window.Browser.RaiseEvent("optionDesk_value", "change", false);
                Assert.False(layout.IsOptionsDeskVisible);
                // With the desk hidden the analyzer takes all five columns.
                Assert.Equal((0, 5), (layout.AnalyzerPosition.Column, layout.AnalyzerPosition.ColumnSpan));
                // At least one raise per toggle; more are allowed.
                Assert.True(changes >= 2);
            }
            finally
            {
                window.Close();
                panel.Close();
                // The panel opens child windows of its own, so any still open with the panel as
                // parent are closed too, keeping later tests' window lookups clear.
                foreach (var child in Application.Instance.OpenedWindows.Where(w => w.ParentWindow == panel).ToList())
                    child.Close();
            }
        }
    
        /// <summary>
        /// Opens the strategy screen with a callback, one expiration and the underlier. Picking the
        /// expiration and pressing Add must hand back the catalog's first template with that date.
        /// </summary>
        [Fact]
        public void StrategyScreenOffersTheTemplatesAndHandsTheChosenOneForTheChosenExpirationToItsCaller()
        {
            var (connection, vendor) = Connect("OptionStrategyScreenBroker");
            var underlier = Get(connection, "OA");
            var serie = Assert.Single(Core.Instance.GetOptionSeries(underlier));
            // The callback sets this event, and the test waits on it instead of polling.
            var added = new ManualResetEventSlim();
            (string Name, OptionAnalyticsPanel.Common.OptionStrategy Strategy, IEnumerable<DateTime> Dates) chosen = default;
            // The parameters carry the callback, the selectable expirations and the underlier
            // under their SR keys.
            var window = NativeWindow.Open(typeof(OptionAnalyticsPanel.AdditionalScreens.Strategies.OptionAnalyticsStrategyScreen), new PluginParameters()
                .Add(SR.AddOptionStrategyAction, new Action<string, OptionAnalyticsPanel.Common.OptionStrategy, IEnumerable<DateTime>>((name, strategy, dates) => { chosen = (name, strategy, dates); added.Set(); }))
                .Add(SR.OptionChainExpirationDates, new List<DateTime> { serie.ExpirationDate })
                .Add(SR.SymbolParam, underlier));
            try
            {
                // The first template of the first group is shown; the user picks the expiration and presses Add.
                var first = new OptionAnalyticsPanel.Common.OptionStrategiesCatalog().DefinedStrategies.First().Value.First();
                // "0" selects the first and only expiration offered.
                window.Browser.RaiseEvent("allowed_options_value", "change", "0");
                window.Browser.RaiseEvent("add_strategy", "click");
                // The callback may come later, so the test waits up to five seconds for it.
                Assert.True(added.Wait(TimeSpan.FromSeconds(5)));
                Assert.Equal(first.Name, chosen.Name);
                // IsType requires the exact template type, not a derived one.
                Assert.IsType(first.GetType(), chosen.Strategy);
                // The dates handed back are the chosen expiration alone.
                Assert.Equal(new[] { serie.ExpirationDate }, chosen.Dates);
            }
            finally
            {
                window.Close();
                connection.Disconnect();
            }
        }
    
        /// <summary>
        /// Adds a paper leg and round-trips the manager's settings into a new manager. It then
        /// sends an opposite real request that nets the leg to zero and expects the leg removed.
        /// </summary>
        [Fact]
        public void PaperOrdersComeBackFromTheSettingsAndARealModifyThatNetsAPaperLegOutRemovesIt()
        {
            var (connection, vendor) = Connect("OptionPaperBroker");
            try
            {
                var call = Get(connection, "OA-C100");
                var manager = new PaperRequestManager();
                var processor = new OptionAnalyticsProcessor(manager);
                var removed = new List<PaperModifyRequest>();
                // Collects every request the processor reports as removed.
                processor.OnRequestRemoved += removed.Add;
                var leg = new PaperModifyRequest { Symbol = call, Side = Side.Buy, Quantity = 2, Price = 5, OrderTypeId = OrderType.Limit };
                // With no mode given, the leg is added as a paper order of the manager.
                processor.ProcessRequestManageProcess(leg);

                // The panel saves its paper orders in its settings and reads them back.
                var restored = new PaperRequestManager { Settings = manager.Settings };
                // Assigning Settings to a fresh manager restores the one leg.
                var back = Assert.Single(restored.Requests);
                // Symbol, side, quantity, price and order type all come back unchanged.
                Assert.Equal((call, Side.Buy, 2.0, 5.0, OrderType.Limit), (back.Symbol, back.Side, back.Quantity, back.Price, back.OrderTypeId));

                // A real sell of the same two is netted with the paper leg: nothing is left, and the leg is removed.
                processor.ProcessRequestManageProcess(new PaperModifyRequest(leg) { Quantity = -2 }, OA_PaperSendOrderToAPIMethods.Real);
                // Buy 2 and a real −2 net to zero, so no paper request remains.
                Assert.Empty(manager.Requests);
                // The removal is reported once, for the call's leg.
                Assert.Equal(call, Assert.Single(removed).Symbol);
            }
            finally
            {
                // The leg's symbol belongs to this connection, so it is closed last.
                connection.Disconnect();
            }
        }

        /// <summary>
        /// Opens the panel on a quoted underlier. It checks that the positions panel is embedded
        /// and that the chain loads into the desk. It also checks that the toolbar's strategy,
        /// underlier and remove-all buttons add and clear paper rows.
        /// </summary>
        [Fact]
        public void PanelLoadsTheLinkedUnderliersChainIntoItsDeskAndEmbedsItsPositionsPanel()
        {
            var (connection, vendor) = Connect("OptionPanelBroker");
            // Both screens must be registered before the panel opens, since the panel and its
            // toolbar open them.
            Application.Instance.RegisterPlugin(typeof(OptionAnalyticsPanel.AdditionalScreens.OptionAnalyticsPositionsPanel));
            Application.Instance.RegisterPlugin(typeof(OptionAnalyticsPanel.AdditionalScreens.Strategies.OptionAnalyticsStrategyScreen));
            // The underlier is quoted before the panel opens, so its data is there when the symbol
            // is linked.
            vendor.Push(new Quote("OA", 100, 1, 100.2, 1, DateTime.UtcNow));
            vendor.Push(new Last("OA", 100, 1, DateTime.UtcNow));
            var window = NativeWindow.Open(typeof(OptionAnalyticsPanel.OptionAnalyticsPanel));
            // The positions panel opens as a separate window, found as the newest one of its type.
            var positions = Application.Instance.OpenedWindows.Last(w => w.Plugin is OptionAnalyticsPanel.AdditionalScreens.OptionAnalyticsPositionsPanel);
            try
            {
                // The panel opened its positions panel and set it into its own window.
                Assert.Same(window, positions.ParentWindow);

                // The linked underlier's serie is loaded in the background: one desk row per strike.
                var underlier = Get(connection, "OA");
                // Linking the underlier starts the chain load.
                window.Plugin.CurrentSymbol = underlier;
                var table = window.RenderingControls.Select(c => c.Renderer).OfType<OptionDeskVerticalTable>().Single();
                // The load runs in the background, so the loop pumps the window's messages while
                // waiting up to ten seconds for three strike rows.
                Assert.True(SpinWait.SpinUntil(() => { window.Pump(); return table.RowsArray.Count(r => r.item is OptionDeskVerticalItem) == 3; }, TimeSpan.FromSeconds(10)));

                // "Add series" opens the strategy screen on the loaded expiration; the template that the user adds there
                // comes back as paper legs of one strategy, shown as rows.
                var positionsPanel = (OptionAnalyticsPanel.AdditionalScreens.OptionAnalyticsPositionsPanel)positions.Plugin;
                var toolbar = positions.RenderingControls.Select(c => c.Renderer).OfType<TradingPlatform.PresentationLayer.Renderers.Toolbar.ToolBarRenderer>().Single();
                // Toolbar items show their text in upper case, so the constant is upper-cased to
                // match.
                toolbar.Items.Single(i => i.Text == OptionAnalyticsConstants.PLUGIN_TOOLBAR_ADD_SERIES.ToUpper()).Click();
                var screen = Application.Instance.OpenedWindows.Last(w => w.Plugin is OptionAnalyticsPanel.AdditionalScreens.Strategies.OptionAnalyticsStrategyScreen);
                screen.Browser.RaiseEvent("allowed_options_value", "change", "0");
                screen.Browser.RaiseEvent("add_strategy", "click");
                // The expected row count is the leg count of the catalog's first template, which
                // the screen offers first.
                var legs = new OptionAnalyticsPanel.Common.OptionStrategiesCatalog().DefinedStrategies.First().Value.First().Structure.Legs.Count;
                // Each leg appears as its own paper row once the strategy arrives.
                Assert.True(SpinWait.SpinUntil(() => positionsPanel.PositionsTable.RowsArray.Count(r => r.item is OptionAnalyticsPanel.InnerRenderers.Items.PaperGroupRendererItem) == legs, TimeSpan.FromSeconds(5)));
                // The legs form exactly one strategy group in the positions panel's processor.
                var strategy = Assert.Single(positionsPanel.Processor.StrategyGroupsByIDs.Values);
                Assert.Equal(legs, strategy.Requests.Count);
                // The screen is closed before "Remove all", leaving only the positions panel's
                // toolbar in play.
                screen.Close();
                toolbar.Items.Single(i => i.Text == OptionAnalyticsConstants.PLUGIN_TOOLBAR_REMOVE_ALL.ToUpper()).Click();
                // The table's rows are read under a lock on RowsArray, and the count is polled
                // until it reaches zero.
                Assert.True(SpinWait.SpinUntil(() => { lock (positionsPanel.PositionsTable.RowsArray) return positionsPanel.PositionsTable.RowsArray.Count(r => r.item is OptionAnalyticsPanel.InnerRenderers.Items.PaperGroupRendererItem) == 0; }, TimeSpan.FromSeconds(5)));

                // "Add underlier" adds a paper order of the underlier, shown as its row.
                toolbar.Items.Single(i => i.Text == OptionAnalyticsConstants.PLUGIN_TOOLBAR_ADD_UNDERLIER.ToUpper()).Click();
                // "Add underlier" yields exactly one paper row.
                var row = Assert.Single(positionsPanel.PositionsTable.RowsArray.Where(r => r.item is OptionAnalyticsPanel.InnerRenderers.Items.PaperGroupRendererItem));
                Assert.Equal(underlier, ((OptionAnalyticsPanel.InnerRenderers.Items.PaperGroupRendererItem)row.item).Request.Symbol);

                // "Remove all" takes it out again.
                toolbar.Items.Single(i => i.Text == OptionAnalyticsConstants.PLUGIN_TOOLBAR_REMOVE_ALL.ToUpper()).Click();
                // "Remove all" clears this row as it cleared the strategy's.
                Assert.True(SpinWait.SpinUntil(() => { lock (positionsPanel.PositionsTable.RowsArray) return positionsPanel.PositionsTable.RowsArray.Count(r => r.item is OptionAnalyticsPanel.InnerRenderers.Items.PaperGroupRendererItem) == 0; }, TimeSpan.FromSeconds(5)));
            }
            finally
            {
                window.Close();
                positions.Close();
                // The panel and its positions window are closed before the connection.
                connection.Disconnect();
            }
        }

        /// <summary>
        /// Each Alt+digit hotkey toggles one part. Alt+2 and Alt+3 show the analyzer and smile, and
        /// Alt+1 hides the desk, which starts out visible. After a pump, the analyzer's control is
        /// laid out visible.
        /// </summary>
        [Fact]
        public void PanelsHotkeysShowAndHideTheDeskTheAnalyzerAndTheSmile()
        {
            // No broker is connected; the hotkeys change only the layout.
            var window = NativeWindow.Open(typeof(OptionAnalyticsPanel.OptionAnalyticsPanel));
            try
            {
                var panel = (OptionAnalyticsPanel.OptionAnalyticsPanel)window.Plugin;
                // Single requires exactly one hotkey for Alt plus the key.
                Hotkey Key(NativeKey key) => OptionAnalyticsPanel.OptionAnalyticsPanel.Hotkeys.Single(h => h.Matches(key, NativeModifierKeys.Alt));
                Assert.True(panel.ModeSelector.IsOptionsDeskVisible);
                Key(NativeKey.D2).Action(panel);
                Key(NativeKey.D3).Action(panel);
                Assert.True(panel.ModeSelector.IsAnalyzerVisible && panel.ModeSelector.IsVolatitilySmileVisible);
                Key(NativeKey.D1).Action(panel);
                Assert.False(panel.ModeSelector.IsOptionsDeskVisible);
                // Pumping lets the window apply the layout change before the control's visibility
                // is read.
                window.Pump();
                var analyzer = window.RenderingControls.Single(c => c.Renderer is OptionsAnalyserChart);
                Assert.True(analyzer.Layout.Visible);
            }
            finally
            {
                window.Close();
                // Closes any windows the panel opened as its children.
                foreach (var child in Application.Instance.OpenedWindows.Where(w => w.ParentWindow == window).ToList())
                    child.Close();
            }
        }

        /// <summary>
        /// Shows that a pushed position on the underlier's call is listed and closed by "Close all
        /// positions". Also shows that a paper underlier order goes out through "Place all" only
        /// while its analyze cell is on, as a market buy whose row then leaves the table.
        /// </summary>
        [Fact]
        public void PositionsPanelListsTheUnderliersPositionsClosesThemAndPlacesThePaperOrdersMarkedForAnalysis()
        {
            // The trading vendor records closes and placed orders, and offers market orders.
            var vendor = new TradingOptionsVendor();
            var (connection, _) = Connect("OptionPositionsBroker", vendor);
            Application.Instance.RegisterPlugin(typeof(OptionAnalyticsPanel.AdditionalScreens.OptionAnalyticsPositionsPanel));
            vendor.Push(new Quote("OA", 100, 1, 100.2, 1, DateTime.UtcNow));
            var window = NativeWindow.Open(typeof(OptionAnalyticsPanel.OptionAnalyticsPanel));
            var positions = Application.Instance.OpenedWindows.Last(w => w.Plugin is OptionAnalyticsPanel.AdditionalScreens.OptionAnalyticsPositionsPanel);
            try
            {
                var underlier = Get(connection, "OA");
                // Linking the underlier lets the positions panel list positions on its options.
                window.Plugin.CurrentSymbol = underlier;
                var positionsPanel = (OptionAnalyticsPanel.AdditionalScreens.OptionAnalyticsPositionsPanel)positions.Plugin;
                var toolbar = positions.RenderingControls.Select(c => c.Renderer).OfType<TradingPlatform.PresentationLayer.Renderers.Toolbar.ToolBarRenderer>().Single();
                // Finds a toolbar item by its constant, upper-cased as the toolbar shows it.
                ToolBarRendererBaseItem Button(string text) => toolbar.Items.Single(i => i.Text == text.ToUpper());

                // A position opened on the underlier's call is listed; "Close all positions" closes it.
                vendor.Push(new MessageOpenPosition("OA-C100") { PositionId = "P1", AccountId = "A1", Side = Side.Buy, Quantity = 2, OpenPrice = 5 });
                // Waits under the rows' lock for a real position row to appear.
                Assert.True(SpinWait.SpinUntil(() => { lock (positionsPanel.PositionsTable.RowsArray) return positionsPanel.PositionsTable.RowsArray.Any(r => r.item is OptionAnalyticsPanel.InnerRenderers.Items.RealGroupRendererItem); }, TimeSpan.FromSeconds(5)));
                var position = Assert.Single(positionsPanel.PositionsTable.RowsArray.Select(r => r.item).OfType<OptionAnalyticsPanel.InnerRenderers.Items.RealGroupRendererItem>());
                // The row's DataObject is the platform Position created from the pushed "P1".
                Assert.Equal("P1", ((Position)position.DataObject).Id);
                Button(OptionAnalyticsConstants.PLUGIN_TOOLBAR_CLOSE_ALL_POSITIONS).Click();
                // Closing passes through the vendor, which records it; the test waits for exactly
                // one close.
                Assert.True(SpinWait.SpinUntil(() => { lock (vendor.Closed) return vendor.Closed.Count == 1; }, TimeSpan.FromSeconds(5)));
                Assert.Equal("P1", vendor.Closed[0].Position.Id);

                // A paper order of the underlier is placed by "Place all" only while it is marked for analysis: a market buy, and
                // its row leaves the table.
                Button(OptionAnalyticsConstants.PLUGIN_TOOLBAR_ADD_UNDERLIER).Click();
                // "Add underlier" creates exactly one paper row.
                var row = positionsPanel.PositionsTable.RowsArray.Single(r => r.item is OptionAnalyticsPanel.InnerRenderers.Items.PaperGroupRendererItem);
                // Turning the analyze cell off leaves no order marked for placing.
                Assert.True(positionsPanel.PositionsTable.EditCell(row, positionsPanel.ColumnsIds.AnalyzeColumnId, false));
                // With nothing marked, "Place all" is disabled.
                Assert.False(Button(OptionAnalyticsConstants.PLUGIN_TOOLBAR_PLACE_ALL).Enabled);
                Assert.True(positionsPanel.PositionsTable.EditCell(row, positionsPanel.ColumnsIds.AnalyzeColumnId, true));
                // With the row marked again, "Place all" sends it.
                Button(OptionAnalyticsConstants.PLUGIN_TOOLBAR_PLACE_ALL).Click();
                Assert.True(SpinWait.SpinUntil(() => { lock (vendor.Placed) return vendor.Placed.Count == 1; }, TimeSpan.FromSeconds(5)));
                // One underlier bought at market, as the only order type this vendor offers.
                Assert.Equal((underlier, Side.Buy, 1.0, OrderType.Market), (vendor.Placed[0].Symbol, vendor.Placed[0].Side, vendor.Placed[0].Quantity, vendor.Placed[0].OrderTypeId));
                // Once placed, the paper row is taken out of the table.
                Assert.True(SpinWait.SpinUntil(() => { lock (positionsPanel.PositionsTable.RowsArray) return !positionsPanel.PositionsTable.RowsArray.Any(r => r.item is OptionAnalyticsPanel.InnerRenderers.Items.PaperGroupRendererItem); }, TimeSpan.FromSeconds(5)));
            }
            finally
            {
                window.Close();
                positions.Close();
                connection.Disconnect();
            }
        }

        /// <summary>
        /// Sends a leg's order through the watchlist processor and checks that its comment is the
        /// leg's id. It then pushes four trades and checks that only those carrying that id count
        /// into the leg's totals.
        /// </summary>
        [Fact]
        public void WatchlistProcessorSendsALegsOrderUnderItsIdAndCountsTheTradesThatComeBackWithItIntoTheLeg()
        {
            var vendor = new TradingOptionsVendor();
            var (connection, _) = Connect("OptionWatchlistBroker", vendor);
            var processor = new OptionAnalyticsPanel.Common.WatchlistOptionAnalyticsProcessor(new PaperRequestManager());
            try
            {
                var call = Get(connection, "OA-C100");
                processor.ActiveSymbol = call;
                // LoadProcessor runs after ActiveSymbol is set and before any leg is processed.
                processor.LoadProcessor();
                var account = Core.Instance.Accounts.Single(a => a.Connection == connection);
                // The leg holds a limit buy of 2 at 5, with a trading quantity of 2 for the real
                // order.
                var leg = new PaperModifyRequest { Symbol = call, Account = account, Side = Side.Buy, Quantity = 2, Price = 5, OrderTypeId = OrderType.Limit, TradingQuantity = 2 };
                // Adds the leg to the processor as a paper request.
                processor.ProcessRequestManageProcess(leg);

                // The leg's order, of its trading size, carries the leg's id as its comment.
                processor.TransaqPaper(leg, false);
                // Waits for exactly one order to reach the vendor.
                Assert.True(SpinWait.SpinUntil(() => { lock (vendor.Placed) return vendor.Placed.Count == 1; }, TimeSpan.FromSeconds(5)));
                // The order's comment equals the leg's UniqueIdHash, and its size is the trading
                // quantity of 2.
                Assert.Equal((leg.UniqueIdHash, 2.0), (vendor.Placed[0].Comment, vendor.Placed[0].Quantity));

                // A trade with that comment counts into the leg; one without a comment, or with another, does not.
                var tracker = processor.GetRowForRequest(leg.UniqueIdHash);
                // T0 carries no comment and T1 another comment, so neither should count. T2 buys 2
                // at 5 and T3 sells 1 at 6 under the leg's id.
                vendor.Push(new MessageTrade { TradeId = "T0", AccountId = "A1", SymbolId = "OA-C100", Side = Side.Buy, Quantity = 7, Price = 4, DateTime = DateTime.UtcNow });
                vendor.Push(new MessageTrade { TradeId = "T1", AccountId = "A1", SymbolId = "OA-C100", Side = Side.Buy, Quantity = 2, Price = 5, DateTime = DateTime.UtcNow, Comment = "other" });
                vendor.Push(new MessageTrade { TradeId = "T2", AccountId = "A1", SymbolId = "OA-C100", Side = Side.Buy, Quantity = 2, Price = 5, DateTime = DateTime.UtcNow, Comment = leg.UniqueIdHash });
                vendor.Push(new MessageTrade { TradeId = "T3", AccountId = "A1", SymbolId = "OA-C100", Side = Side.Sell, Quantity = 1, Price = 6, DateTime = DateTime.UtcNow, Comment = leg.UniqueIdHash });
                // The tracker from GetRowForRequest is waited on until the last trade's sell is
                // in.
                Assert.True(SpinWait.SpinUntil(() => tracker.TotalSellQuantity == 1, TimeSpan.FromSeconds(5)));
                // Buys 2 and sells 1, which leaves 1 open.
                Assert.Equal((2.0, 1.0, 1.0, 4.0), (tracker.TotalBuyQuantity, tracker.TotalSellQuantity, tracker.OpenQuantity, tracker.OpenPrice));
            }
            finally
            {
                // ResetProcessor undoes LoadProcessor before the connection closes.
                processor.ResetProcessor();
                connection.Disconnect();
            }
        }

        /// <summary>What another panel drags: an object that names its symbol.</summary>
        private sealed class DraggedSymbol : ICurrentSymbol
        {
            /// <summary>
            /// The only member a drop target reads from the dragged object here.
            /// </summary>
            public Symbol CurrentSymbol { get; set; }
        }

        /// <summary>
        /// Drops an option on the watchlist panel and checks the row it becomes and that it follows
        /// quotes. Then the group's subscribe button must place the leg's order, and typed comment
        /// and quantity cells must land on the leg.
        /// </summary>
        [Fact]
        public void OptionWatchlistListsADroppedOptionThatFollowsItsQuotesAndItsGroupsSubscribeButtonPlacesTheLegsOrder()
        {
            var vendor = new TradingOptionsVendor();
            var (connection, _) = Connect("OptionWatchlistPanelBroker", vendor);
            // The quote is pushed before the panel opens, so the row's first price can be the ask
            // of 5.1.
            vendor.Push(new Quote("OA-C100", 4.9, 3, 5.1, 4, DateTime.UtcNow));
            var window = NativeWindow.Open(typeof(OptionAnalyticsPanel.OptionWatchlist.OptionWatchlistPanel));
            try
            {
                var panel = (OptionAnalyticsPanel.OptionWatchlist.OptionWatchlistPanel)window.Plugin;
                var call = Get(connection, "OA-C100");
                // Reads a row's cell by column code; GetCellValue takes the code as an int.
                object Cell(OptionAnalyticsPanelItem item, OptionAnalyticsPanelColumnCodes code) => item.GetCellValue((int)code).Item1;

                // A dropped option becomes a row: a buy of one lot, priced at the ask.
                panel.OnDragDrop(new NativeDragEventArgs(new object[] { new DraggedSymbol { CurrentSymbol = call } }));
                // Rows may still be under construction when polled, so the read holds the rows'
                // lock.
                Assert.True(SpinWait.SpinUntil(() => { lock (panel.PositionsTable.RowsArray) return panel.PositionsTable.RowsArray.Any(r => r.item is OptionAnalyticsPanelItem); }, TimeSpan.FromSeconds(5)));
                var row = panel.PositionsTable.RowsArray.Select(r => r.item).OfType<OptionAnalyticsPanelItem>().Single();
                // A dropped option becomes a buy of one lot priced at the ask of 5.1.
                Assert.Equal(("OA-C100", Side.Buy, 1.0, 5.1), ((string)Cell(row, OptionAnalyticsPanelColumnCodes.Symbol), row.Request.Side, row.Request.TradingQuantity, row.Request.Price));

                // The row follows the option's quotes: the table shows the new bid.
                var shown = panel.PositionsTable.RowsArray.Single(r => r.item == row);
                // The table cell first shows the bid of 4.9 from the earlier quote.
                Assert.Equal(4.9, shown.Cells[(int)OptionAnalyticsPanelColumnCodes.Bid].Value);
                Assert.True(SpinWait.SpinUntil(() =>
                {
                    // the broker quotes on (the drop's row may still be being set up when a first quote comes)
                    vendor.Push(new Quote("OA-C100", 5.2, 3, 5.4, 4, DateTime.UtcNow));
                    // Spaces the repeated quotes so the table has time to show one before the next
                    // check.
                    Thread.Sleep(50);
                    // Equals compares the boxed cell value with 5.2.
                    return Equals(shown.Cells[(int)OptionAnalyticsPanelColumnCodes.Bid].Value, 5.2);
                }, TimeSpan.FromSeconds(5)));

                // The group's subscribe button (the table groups its rows by strategy on its tick) places the leg's order, of
                // its trading size, with the leg's id as comment.
                window.Run(TimeSpan.FromSeconds(0.1));
                // After the run, the rows are grouped, and exactly one group row exists.
                var group = panel.PositionsTable.RowsArray.OfType<TradingPlatform.PresentationLayer.Renderers.Table.TableGroupRow>().Single();
                // ButtonFour is the group's subscribe button.
                Assert.True(panel.PositionsTable.ClickGroupRowCell(group, (int)OptionAnalyticsPanelColumnCodes.ButtonFour));
                Assert.True(SpinWait.SpinUntil(() => { lock (vendor.Placed) return vendor.Placed.Count == 1; }, TimeSpan.FromSeconds(5)));
                // The order's quantity is the leg's trading size of 1, and its comment is the
                // leg's UniqueIdHash.
                Assert.Equal((call, Side.Buy, 1.0, row.Request.UniqueIdHash), (vendor.Placed[0].Symbol, vendor.Placed[0].Side, vendor.Placed[0].Quantity, vendor.Placed[0].Comment));

                // A note typed in the row is kept as the leg's; a step typed in it sets the leg's trading quantity.
                var tableRow = panel.PositionsTable.RowsArray.Single(r => r.item == row);
                Assert.True(panel.PositionsTable.EditCell(tableRow, (int)OptionAnalyticsPanelColumnCodes.PaperPositionComment, "hedge"));
                // The typed comment is read back from the row's comment cell.
                Assert.Equal("hedge", Cell(row, OptionAnalyticsPanelColumnCodes.PaperPositionComment));
                Assert.True(panel.PositionsTable.EditCell(tableRow, (int)OptionAnalyticsPanelColumnCodes.Quantity, 3.0));
                // Typing 3 into the quantity cell sets the leg's quantity to 3.
                Assert.Equal(3.0, Cell(row, OptionAnalyticsPanelColumnCodes.Quantity));
            }
            finally
            {
                window.Close();
                connection.Disconnect();
            }
        }

        /// <summary>
        /// Marks a leg's open part at the call's closing quote and books its closed part at the
        /// sell-less-buy spread. The cases are long, short and flat legs, each traced with the 2.2
        /// / 2.8 quote.
        /// </summary>
        [Fact]
        public void OptionWatchlistRowsUnrealizedProfitMarksTheOpenPartAtTheClosingQuoteAndBooksTheClosedPart()
        {
            var (connection, vendor) = Connect("OptionWatchlistProfitBroker");
            var processor = new OptionAnalyticsPanel.Common.WatchlistOptionAnalyticsProcessor(new PaperRequestManager());
            try
            {
                var call = Get(connection, "OA-C100");
                processor.ActiveSymbol = call;
                processor.LoadProcessor();
                // Bid 2.2 and ask 2.8 are the marks for long and short open quantities.
                vendor.Push(new Quote("OA-C100", 2.2, 1, 2.8, 1, DateTime.UtcNow));
                Assert.True(SpinWait.SpinUntil(() => call.Ask == 2.8, TimeSpan.FromSeconds(5)));
                // Pushes each trade under the leg's id as comment. Trade ids join the leg and
                // price, so each is distinct.
                double Profit(string leg, params (Side Side, double Quantity, double Price)[] trades)
                {
                    var tracker = processor.GetRowForRequest(leg);
                    foreach (var (side, quantity, price) in trades)
                        vendor.Push(new MessageTrade { TradeId = leg + price, AccountId = "A1", SymbolId = "OA-C100", Side = side, Quantity = quantity, Price = price, DateTime = DateTime.UtcNow, Comment = leg });
                    // Waits until every pushed quantity is in the tracker's buy and sell totals.
                    Assert.True(SpinWait.SpinUntil(() => tracker.TotalBuyQuantity + tracker.TotalSellQuantity == trades.Sum(t => t.Quantity), TimeSpan.FromSeconds(5)));
                    // A fresh row on the tracker computes the unrealized P/L from the totals and
                    // the current quote.
                    var row = new OptionAnalyticsPanelItem(new PaperModifyRequest { Symbol = call }, tracker, null);
                    // Long: buy 5 at 2.0, sell 3 at 2.5 gives (2.2 − 2.0) × 2 + (2.5 − 2.0) × 3 =
                    // 1.9. Short: sell 4 at 3.0, buy 1 at 2.6 gives (3.0 − 2.8) × 3 + (3.0 − 2.6)
                    // × 1 = 1.0. Flat: 2 sold at 2.5 less 2 bought at 2.0 gives 1.
                    return (double)row.GetCellValue((int)OptionAnalyticsPanelColumnCodes.UnrealizedPL).Item1;
                }

                // Long: the open part at the bid, the closed part at the average sell less the average buy.
                Assert.Equal(0.2 * 2 + 0.5 * 3, Profit("long", (Side.Buy, 5, 2.0), (Side.Sell, 3, 2.5)), 9);
                // Short: the open part at the ask.
                Assert.Equal(0.2 * 3 + 0.4 * 1, Profit("short", (Side.Sell, 4, 3.0), (Side.Buy, 1, 2.6)), 9);
                // Flat: what was sold less what was bought.
                Assert.Equal(5.0 - 4.0, Profit("flat", (Side.Buy, 2, 2.0), (Side.Sell, 2, 2.5)), 9);
            }
            finally
            {
                // ResetProcessor undoes LoadProcessor before the connection closes.
                processor.ResetProcessor();
                connection.Disconnect();
            }
        }
    }
}
