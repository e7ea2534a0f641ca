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
    /// <summary>The "Adjust SL/TP" order placing strategy (104, issue 4) on a broker that places a stop loss for each fill.</summary>
    public class AdjustSlTpTests
    {
        /// <summary>Fills market orders at 100 in two fills, placing a stop for each at the request's stop-loss offset; keeps
        /// one net position; modifies and cancels working orders as asked.</summary>
        private sealed class BracketsBroker : Vendor
        {
            private readonly Dictionary<string, MessageOpenOrder> orders = new Dictionary<string, MessageOpenOrder>();
            private int lastId;

            public override IList<MessageSymbol> GetSymbols(CancellationToken token) => new List<MessageSymbol>
            {
                new MessageSymbol("BR") { Name = "BR", QuotingCurrencyAssetID = "USD", VariableTickList = new List<VariableTick> { new VariableTick(0.25, 12.5) }, MinLot = 1, MaxLot = 100, LotStep = 1 },
            };

            public override IList<MessageAccount> GetAccounts(CancellationToken token) => new List<MessageAccount> { new MessageAccount { AccountId = "B1", AccountName = "B1", AssetId = "USD", Balance = 1000 } };

            public override IList<OrderType> GetAllowedOrderTypes(CancellationToken token) => new List<OrderType> { new MarketOrderType(TimeInForce.GTC), new StopOrderType(TimeInForce.GTC) };

            public override TradingOperationResult PlaceOrder(PlaceOrderRequestParameters parameters)
            {
                this.PushMessage(new MessageOpenPosition("BR") { PositionId = "P1", AccountId = "B1", Side = parameters.Side, Quantity = parameters.Quantity, OpenPrice = 100 });
                for (int fill = 0; fill < 2 && parameters.StopLoss != null; fill++)
                    this.Push(new MessageOpenOrder("BR")
                    {
                        OrderId = "SL" + Interlocked.Increment(ref this.lastId), AccountId = "B1", Status = OrderStatus.Opened, OrderTypeId = OrderType.Stop, TimeInForce = TimeInForce.GTC,
                        Side = parameters.Side == Side.Buy ? Side.Sell : Side.Buy, TotalQuantity = parameters.Quantity / 2, TriggerPrice = 100 - parameters.StopLoss.Price * 0.25,
                    });
                return TradingOperationResult.CreateSuccess(parameters.RequestId, "E" + parameters.RequestId);
            }

            public override TradingOperationResult ModifyOrder(ModifyOrderRequestParameters parameters)
            {
                lock (this.orders)
                {
                    var order = this.orders[parameters.OrderId];
                    order.TotalQuantity = parameters.Quantity;
                    order.TriggerPrice = parameters.TriggerPrice;
                }
                this.Push(this.orders[parameters.OrderId]);
                return TradingOperationResult.CreateSuccess(parameters.RequestId, parameters.OrderId);
            }

            public override TradingOperationResult CancelOrder(CancelOrderRequestParameters parameters)
            {
                lock (this.orders)
                    this.orders.Remove(parameters.Order.Id);
                this.PushMessage(new MessageCloseOrder { OrderId = parameters.Order.Id });
                return TradingOperationResult.CreateSuccess(parameters.RequestId, parameters.Order.Id);
            }

            public override TradingOperationResult ClosePosition(ClosePositionRequestParameters parameters)
            {
                this.PushMessage(new MessageClosePosition { PositionId = parameters.Position.Id });
                return TradingOperationResult.CreateSuccess(parameters.RequestId);
            }

            private void Push(MessageOpenOrder order)
            {
                lock (this.orders)
                    this.orders[order.OrderId] = order;
                this.PushMessage(order);
            }
        }

        [Fact]
        public void MergesTheFillsStopsIntoOneForThePositionAndCancelsItWhenThePositionCloses()
        {
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = "BracketsBroker" }, () => new BracketsBroker());
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = "BracketsBroker", VendorName = "BracketsBroker" });
            Assert.True(connection.Connect().Success);
            try
            {
                var registry = new ModuleRegistry();
                registry.Register(typeof(AdjustSlTpPlacingStrategy.AdjustSlTpPlacingStrategy).Assembly);
                var strategy = ConnectionCommands.CreatePlacingStrategy(registry, "AdjustSlTpPlacingStrategy", new Dictionary<string, string>());
                var stopLoss = SlTpHolder.CreateSL(8, PriceMeasurement.Offset);
                var request = new PlaceOrderRequestParameters
                {
                    Symbol = Core.Instance.Symbols.Single(s => s.Connection == connection), Account = Core.Instance.Accounts.Single(a => a.Connection == connection),
                    Side = Side.Buy, OrderTypeId = OrderType.Market, Quantity = 2, TimeInForce = TimeInForce.GTC, StopLoss = stopLoss,
                };
                request.StopLossItems.Add(stopLoss);
                strategy.PlaceOrder(request);

                // The two fills' stops (1 lot each at 98) become one stop for the position's 2 lots.
                Order[] Stops() => Core.Instance.Orders.Where(o => o.Connection == connection).ToArray();
                Assert.True(SpinWait.SpinUntil(() => Stops().Length == 1 && Stops()[0].TotalQuantity == 2, TimeSpan.FromSeconds(10)));
                Assert.Equal((Side.Sell, 98.0), (Stops()[0].Side, Stops()[0].TriggerPrice));
                Assert.Equal(OrderPlacingStrategyState.InProgress, strategy.State);

                // The position closes: the strategy ends and cancels its stop.
                Core.Instance.Positions.Single(p => p.Connection == connection).Close();
                Assert.True(strategy.Completion.Wait(TimeSpan.FromSeconds(5)));
                Assert.True(SpinWait.SpinUntil(() => Stops().Length == 0, TimeSpan.FromSeconds(5)));
                Assert.Equal(OrderPlacingStrategyState.Finished, strategy.State);
            }
            finally
            {
                connection.Disconnect();
            }
        }
    }
}
