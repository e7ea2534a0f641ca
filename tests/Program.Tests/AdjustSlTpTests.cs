/*
 * Tests the AdjustSlTpPlacingStrategy module against BracketsBroker, an in-process vendor, and
 * against SyteNoFixture. BracketsBroker answers each market order with two fills' worth of stops
 * and takes, keeps one net position and records OCO link requests. The strategy is expected to
 * merge those orders into one bracket sized to the position, move the bracket when the position
 * reverses, and cancel it when the position closes. Connect registers a fresh broker under the
 * name each test passes, and PlaceWithStrategy sends the opening order through the strategy. Each
 * test then polls Core.Instance with SpinWait and a timeout, and disconnects in finally so that a
 * failed assertion still tears the connection down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PlatformHost;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using Xunit;

namespace Program.Tests
{
    /// <summary>The "Adjust SL/TP" order placing strategy (104) on a broker that places a stop loss for each fill.</summary>
    public class AdjustSlTpTests
    {
        /// <summary>Fills market orders at 100 in two fills, placing a stop (and a take profit) for each at the request's
        /// offsets; keeps one net position (a reversal closes it and opens another); keeps other orders working; modifies, cancels and links (OCO) working orders
        /// as asked.</summary>
        private sealed class BracketsBroker : Vendor
        {
            /// <summary>
            /// Working orders by id, so that ModifyOrder, CancelOrder and OCO linking can find the
            /// same message object again and push it once more.
            /// </summary>
            private readonly Dictionary<string, MessageOpenOrder> orders = new Dictionary<string, MessageOpenOrder>();
            /// <summary>
            /// Every OCO request received, in arrival order; the tests read it under the same lock,
            /// and its count becomes the group id.
            /// </summary>
            public readonly List<LinkOCORequestParameters> Linked = new List<LinkOCORequestParameters>();
            /// <summary>
            /// One counter for every id this broker makes (plain, SL and TP orders), raised with
            /// Interlocked so that no two ids repeat.
            /// </summary>
            private int lastId;
            /// <summary>
            /// Signed net quantity over all market orders: positive when long, negative when short.
            /// </summary>
            private double net;
            /// <summary>
            /// Number used in the current position id (P1, P2 and so on); it rises only when a
            /// reversal closes the old position.
            /// </summary>
            private int positions = 1;

            public override IList<MessageSymbol> GetSymbols(CancellationToken token) => new List<MessageSymbol>
            {
                new MessageSymbol("BR") { Name = "BR", QuotingCurrencyAssetID = "USD", VariableTickList = new List<VariableTick> { new VariableTick(0.25, 12.5) }, MinLot = 1, MaxLot = 100, LotStep = 1 },
            };

            public override IList<MessageAccount> GetAccounts(CancellationToken token) => new List<MessageAccount> { new MessageAccount { AccountId = "B1", AccountName = "B1", AssetId = "USD", Balance = 1000 } };

            public override IList<OrderType> GetAllowedOrderTypes(CancellationToken token) => new List<OrderType> { new MarketOrderType(TimeInForce.GTC), new StopOrderType(TimeInForce.GTC), new LimitOrderType(TimeInForce.GTC) };

            /// <summary>
            /// Market orders fill at once at 100 and produce brackets; every other order type just
            /// rests as a working order.
            /// </summary>
            public override TradingOperationResult PlaceOrder(PlaceOrderRequestParameters parameters)
            {
                string id = "O" + Interlocked.Increment(ref this.lastId);
                // A non-market order is stored and pushed with the request's trigger and limit
                // prices, and it never fills.
                if (parameters.OrderTypeId != OrderType.Market)
                {
                    this.Push(new MessageOpenOrder("BR")
                    {
                        OrderId = id, AccountId = "B1", Status = OrderStatus.Opened, OrderTypeId = parameters.OrderTypeId, TimeInForce = TimeInForce.GTC, Side = parameters.Side,
                        TotalQuantity = parameters.Quantity, TriggerPrice = parameters.TriggerPrice, Price = parameters.Price,
                    });
                    return TradingOperationResult.CreateSuccess(parameters.RequestId, id);
                }
                double before = this.net;
                this.net += parameters.Side == Side.Buy ? parameters.Quantity : -parameters.Quantity;
                // A sign change means a reversal. For example, net 2 followed by a sell of 5 gives
                // 2 * -3 = -6 < 0, so P1 closes and P2 opens short 3.
                if (before * this.net < 0)
                    this.PushMessage(new MessageClosePosition { PositionId = "P" + this.positions++ });
                // The current position is always sent again with its full absolute size at 100, so
                // adding to a position updates the same id.
                this.PushMessage(new MessageOpenPosition("BR") { PositionId = "P" + this.positions, AccountId = "B1", Side = this.net > 0 ? Side.Buy : Side.Sell, Quantity = Math.Abs(this.net), OpenPrice = 100 });
                var exit = parameters.Side == Side.Buy ? Side.Sell : Side.Buy;
                // The sign turns tick offsets away from the entry: stops go below and takes go
                // above for a buy, and the reverse for a sell.
                int sign = parameters.Side == Side.Buy ? 1 : -1;
                // Two fills each get their own brackets for half the quantity. A 2-lot buy with an
                // 8-tick stop gets two 1-lot sell stops at 100 - 8 * 0.25 = 98.
                for (int fill = 0; fill < 2; fill++)
                {
                    if (parameters.StopLoss != null)
                        this.Push(new MessageOpenOrder("BR")
                        {
                            OrderId = "SL" + Interlocked.Increment(ref this.lastId), AccountId = "B1", Status = OrderStatus.Opened, OrderTypeId = OrderType.Stop, TimeInForce = TimeInForce.GTC,
                            Side = exit, TotalQuantity = parameters.Quantity / 2, TriggerPrice = 100 - sign * parameters.StopLoss.Price * 0.25,
                        });
                    // Takes mirror the stops on the far side: 12 ticks gives 100 + 12 * 0.25 =
                    // 103.
                    if (parameters.TakeProfit != null)
                        this.Push(new MessageOpenOrder("BR")
                        {
                            OrderId = "TP" + Interlocked.Increment(ref this.lastId), AccountId = "B1", Status = OrderStatus.Opened, OrderTypeId = OrderType.Limit, TimeInForce = TimeInForce.GTC,
                            Side = exit, TotalQuantity = parameters.Quantity / 2, Price = 100 + sign * parameters.TakeProfit.Price * 0.25,
                        });
                }
                // The market order's id comes from the request id rather than lastId, and the
                // market order itself is never pushed as working.
                return TradingOperationResult.CreateSuccess(parameters.RequestId, "E" + parameters.RequestId);
            }

            public override void SendCustomRequest(RequestParameters parameters)
            {
                // Only OCO link requests are handled; any other custom request is ignored.
                if (parameters is not LinkOCORequestParameters link)
                    return;
                lock (this.Linked)
                    this.Linked.Add(link);
                foreach (var order in link.OrdersToLink)
                {
                    // The group id counts link requests, so the first link gives G1, which the OCO
                    // test expects on both orders.
                    lock (this.orders)
                        this.orders[order.Id].GroupId = "G" + this.Linked.Count;
                    this.PushMessage(this.orders[order.Id]);
                }
            }

            /// <summary>
            /// Overwrites the quantity and both prices from the request, then pushes the same
            /// object again so the platform sees the change; an unknown id throws from the
            /// dictionary indexer.
            /// </summary>
            public override TradingOperationResult ModifyOrder(ModifyOrderRequestParameters parameters)
            {
                lock (this.orders)
                {
                    var order = this.orders[parameters.OrderId];
                    order.TotalQuantity = parameters.Quantity;
                    order.TriggerPrice = parameters.TriggerPrice;
                    order.Price = parameters.Price;
                }
                this.Push(this.orders[parameters.OrderId]);
                return TradingOperationResult.CreateSuccess(parameters.RequestId, parameters.OrderId);
            }

            /// <summary>
            /// Removes the order and reports it closed; the tests' waits for zero working orders
            /// end on these messages.
            /// </summary>
            public override TradingOperationResult CancelOrder(CancelOrderRequestParameters parameters)
            {
                lock (this.orders)
                    this.orders.Remove(parameters.Order.Id);
                this.PushMessage(new MessageCloseOrder { OrderId = parameters.Order.Id });
                return TradingOperationResult.CreateSuccess(parameters.RequestId, parameters.Order.Id);
            }

            /// <summary>
            /// Reports only the named position as closed and leaves net and the working orders as
            /// they are, so cancelling the brackets is up to the strategy.
            /// </summary>
            public override TradingOperationResult ClosePosition(ClosePositionRequestParameters parameters)
            {
                this.PushMessage(new MessageClosePosition { PositionId = parameters.Position.Id });
                return TradingOperationResult.CreateSuccess(parameters.RequestId);
            }

            /// <summary>
            /// Stores the message before pushing it, so a later modify, cancel or link acts on the
            /// object the platform last received.
            /// </summary>
            private void Push(MessageOpenOrder order)
            {
                lock (this.orders)
                    this.orders[order.OrderId] = order;
                this.PushMessage(order);
            }
        }

        /// <summary>
        /// The factory returns this same broker, so the test keeps a handle on the instance the
        /// connection uses; the connection must succeed or the test fails here.
        /// </summary>
        private static (Connection, BracketsBroker) Connect(string name)
        {
            var broker = new BracketsBroker();
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = name }, () => broker);
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = name, VendorName = name });
            Assert.True(connection.Connect().Success);
            return (connection, broker);
        }

        /// <summary>Places a 2-lot market buy with the strategy, with a stop loss 8 ticks away (and a take profit 12 ticks
        /// away).</summary>
        private static OrderPlacingStrategy PlaceWithStrategy(Connection connection, bool takeProfit)
        {
            var registry = new ModuleRegistry();
            // Loads the strategy from its own assembly and creates it by name with no settings.
            registry.Register(typeof(AdjustSlTpPlacingStrategy.AdjustSlTpPlacingStrategy).Assembly);
            var strategy = ConnectionCommands.CreatePlacingStrategy(registry, "AdjustSlTpPlacingStrategy", new Dictionary<string, string>());
            // With Offset, 8 counts ticks from the fill, which BracketsBroker turns into 8 * 0.25
            // = 2.
            var stopLoss = SlTpHolder.CreateSL(8, PriceMeasurement.Offset);
            var request = new PlaceOrderRequestParameters
            {
                Symbol = Core.Instance.Symbols.Single(s => s.Connection == connection), Account = Core.Instance.Accounts.Single(a => a.Connection == connection),
                Side = Side.Buy, OrderTypeId = OrderType.Market, Quantity = 2, TimeInForce = TimeInForce.GTC, StopLoss = stopLoss,
            };
            request.StopLossItems.Add(stopLoss);
            if (takeProfit)
            {
                request.TakeProfit = SlTpHolder.CreateTP(12, PriceMeasurement.Offset);
                request.TakeProfitItems.Add(request.TakeProfit);
            }
            strategy.PlaceOrder(request);
            return strategy;
        }

        /// <summary>
        /// Filters by connection, so orders from other tests' connections are left out; each call
        /// takes a fresh snapshot for polling.
        /// </summary>
        private static Order[] Orders(Connection connection) => Core.Instance.Orders.Where(o => o.Connection == connection).ToArray();

        [Fact]
        public void MergesTheFillsStopsIntoOneForThePositionAndCancelsItWhenThePositionCloses()
        {
            var (connection, _) = Connect("BracketsBroker");
            try
            {
                var strategy = PlaceWithStrategy(connection, takeProfit: false);

                // The two fills' stops (1 lot each at 98) become one stop for the position's 2 lots.
                Order[] Stops() => Orders(connection);
                // Waits until the two 1-lot stops have been replaced by exactly one 2-lot order.
                Assert.True(SpinWait.SpinUntil(() => Stops().Length == 1 && Stops()[0].TotalQuantity == 2, TimeSpan.FromSeconds(10)));
                Assert.Equal((Side.Sell, 98.0), (Stops()[0].Side, Stops()[0].TriggerPrice));
                // While the position is open the strategy stays InProgress.
                Assert.Equal(OrderPlacingStrategyState.InProgress, strategy.State);

                // The position closes: the strategy ends and cancels its stop.
                Core.Instance.Positions.Single(p => p.Connection == connection).Close();
                // Completion finishing marks the end of the strategy; its cancel reaches the
                // broker and comes back as MessageCloseOrder.
                Assert.True(strategy.Completion.Wait(TimeSpan.FromSeconds(5)));
                Assert.True(SpinWait.SpinUntil(() => Stops().Length == 0, TimeSpan.FromSeconds(5)));
                Assert.Equal(OrderPlacingStrategyState.Finished, strategy.State);
            }
            finally
            {
                connection.Disconnect();
            }
        }


        [Fact]
        public void MergesTheStopsAndTakesAndLinksTheTwoAsOneOcoGroup()
        {
            var (connection, broker) = Connect("BracketsOco");
            try
            {
                var strategy = PlaceWithStrategy(connection, takeProfit: true);

                // The fills' two stops and two takes become one 2-lot stop at 98 and one 2-lot take at 103, linked as OCO.
                Assert.True(SpinWait.SpinUntil(() => { lock (broker.Linked) return broker.Linked.Count == 1; }, TimeSpan.FromSeconds(10)));
                var linked = broker.Linked[0].OrdersToLink;
                // The take at 103 is expected before the stop at 98; the fourth value reads the
                // trigger price for a stop and the limit price for a take.
                Assert.Equal(new[] { (Side.Sell, 2.0, OrderType.Limit, 103.0), (Side.Sell, 2.0, OrderType.Stop, 98.0) },
                    linked.Select(o => (o.Side, o.TotalQuantity, o.OrderTypeId, o.OrderTypeId == OrderType.Stop ? o.TriggerPrice : o.Price)));
                // GroupId G1 is set by the broker when it pushes the linked orders again.
                Assert.True(SpinWait.SpinUntil(() => Orders(connection).Length == 2 && Orders(connection).All(o => o.GroupId == "G1"), TimeSpan.FromSeconds(5)));

                Core.Instance.Positions.Single(p => p.Connection == connection).Close();
                Assert.True(strategy.Completion.Wait(TimeSpan.FromSeconds(5)));
                Assert.True(SpinWait.SpinUntil(() => Orders(connection).Length == 0, TimeSpan.FromSeconds(5)));
            }
            finally
            {
                connection.Disconnect();
            }
        }

        [Fact]
        public void AnOppositeOrderLargerThanThePositionReversesItAndMovesTheStopToTheOtherSide()
        {
            var (connection, _) = Connect("BracketsReversal");
            try
            {
                var strategy = PlaceWithStrategy(connection, takeProfit: false);
                Assert.True(SpinWait.SpinUntil(() => Orders(connection).Length == 1 && Orders(connection)[0].TotalQuantity == 2, TimeSpan.FromSeconds(10)));

                // The user sells 5 at market: long 2 becomes short 3; the stop is cancelled and placed again as a buy, 8 ticks
                // above the open price, then resized to the 3 lots of the reversed position.
                var position = Core.Instance.Positions.Single(p => p.Connection == connection);
                // This sell goes straight to Core.Instance rather than through the strategy and
                // carries no brackets, so the broker adds no stops of its own.
                Assert.Equal(TradingOperationResultStatus.Success, Core.Instance.PlaceOrder(new PlaceOrderRequestParameters
                {
                    Symbol = position.Symbol, Account = position.Account, Side = Side.Sell, OrderTypeId = OrderType.Market, Quantity = 5, TimeInForce = TimeInForce.GTC,
                }).Status);
                Assert.True(SpinWait.SpinUntil(() => Orders(connection).Length == 1 && Orders(connection)[0].Side == Side.Buy && Orders(connection)[0].TotalQuantity == 3, TimeSpan.FromSeconds(10)));
                // 102 = 100 + 8 * 0.25: the stop keeps its 8-tick offset, now above the open price
                // for the short.
                Assert.Equal((OrderType.Stop, 3.0, 102.0), (Orders(connection)[0].OrderTypeId, Orders(connection)[0].TotalQuantity, Orders(connection)[0].TriggerPrice));
                Assert.Equal(OrderPlacingStrategyState.InProgress, strategy.State);

                Core.Instance.Positions.Single(p => p.Connection == connection).Close();
                Assert.True(strategy.Completion.Wait(TimeSpan.FromSeconds(5)));
            }
            finally
            {
                connection.Disconnect();
            }
        }


        [Fact]
        public void OnThe103ConnectionMergesTheServersBracketsOfTwoEntriesIntoOneStopAndOneTake()
        {
            // The fixture is disposed by using when the test ends.
            using var f = new SyteNoFixture();
            // The account's automatic brackets: a stop 8 ticks and a take profit 12 ticks from each fill that opens.
            (f.Data.Accounts[0].StopLossTicks, f.Data.Accounts[0].TakeProfitTicks) = (8, 12);
            var registry = new ModuleRegistry();
            registry.Register(typeof(AdjustSlTpPlacingStrategy.AdjustSlTpPlacingStrategy).Assembly);
            var strategy = ConnectionCommands.CreatePlacingStrategy(registry, "AdjustSlTpPlacingStrategy", new Dictionary<string, string>());
            strategy.PlaceOrder(ConnectionCommands.ParseOrder("buy,Market,1,sl=8,tp=12", f.Symbol));
            // Sorted by trigger price, so the take (trigger 0) comes before the stop.
            Order[] Working() => Core.Instance.Orders.Where(o => o.Connection == f.Connection).OrderBy(o => o.TriggerPrice).ToArray();
            SyteNoFixture.WaitFor(() => Working().Length == 2);

            // The user adds 1 lot: the server's second stop and take are merged with the first ones for the 2-lot position.
            Assert.Equal(TradingOperationResultStatus.Success, Core.Instance.PlaceOrder(ConnectionCommands.ParseOrder("buy,Market,1,sl=8,tp=12", f.Symbol)).Status);
            Assert.True(SpinWait.SpinUntil(() => Working().Length == 2 && Working().All(o => o.TotalQuantity == 2), TimeSpan.FromSeconds(10)));
            // The expected take limit and stop trigger lie 3 and 2 from 100.25, which is 12 and 8
            // ticks at a 0.25 step.
            Assert.Equal(new[] { (Side.Sell, 0.0, 100.25 + 3), (Side.Sell, 100.25 - 2, 0.0) }, Working().Select(o => (o.Side, o.TriggerPrice, o.Price)));

            Core.Instance.Positions.Single(p => p.Connection == f.Connection).Close();
            Assert.True(strategy.Completion.Wait(TimeSpan.FromSeconds(5)));
            SyteNoFixture.WaitFor(() => Working().Length == 0);
        }
    }
}
