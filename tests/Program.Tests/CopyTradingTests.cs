using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using LocalCopyTradingPanel.Misc;
using LocalCopyTradingPanel.Misc.Managers;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using Xunit;

namespace Program.Tests
{
    /// <summary>The local copy trading's rules (014) on the master account's orders, as its broker reports them.</summary>
    public class CopyTradingTests
    {
        /// <summary>A broker with a master and a follower account that reports the changes of the master's orders.</summary>
        private sealed class MasterVendor : Vendor
        {
            public override IList<MessageSymbol> GetSymbols(CancellationToken token) => new List<MessageSymbol>
            {
                new MessageSymbol("CPY") { Name = "CPY", QuotingCurrencyAssetID = "USD", VariableTickList = new List<VariableTick> { new VariableTick(0.25, 12.5) }, MinLot = 1, MaxLot = 100, LotStep = 1 },
            };

            public override IList<MessageAccount> GetAccounts(CancellationToken token) => new List<MessageAccount>
            {
                new MessageAccount { AccountId = "MASTER", AccountName = "MASTER", AssetId = "USD", Balance = 10000 },
                new MessageAccount { AccountId = "FOLLOWER", AccountName = "FOLLOWER", AssetId = "USD", Balance = 5000 },
            };

            public override IList<OrderType> GetAllowedOrderTypes(CancellationToken token) => new OrderType[] { new MarketOrderType(TimeInForce.GTC), new LimitOrderType(TimeInForce.GTC) };

            public void Report(string orderId, OrderStatus status, double price, double quantity = 2, string groupId = null, double filled = 0, double stopLoss = double.NaN) =>
                this.PushMessage(new MessageOrderHistory("CPY")
                {
                    OrderId = orderId, AccountId = "MASTER", Side = Side.Buy, OrderTypeId = OrderType.Limit, Price = price, TotalQuantity = quantity,
                    FilledQuantity = filled, Status = status, GroupId = groupId, TimeInForce = TimeInForce.GTC, LastUpdateTime = DateTime.UtcNow,
                    StopLossItems = double.IsNaN(stopLoss) ? new List<SlTpHolder>() : new List<SlTpHolder> { SlTpHolder.CreateSL(stopLoss) },
                });
        }

        [Fact]
        public void MasterOrderChangesGiveTheCopyOperationForTheFollowers()
        {
            var vendor = new MasterVendor();
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = "CopyMaster" }, () => vendor);
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = "CopyMaster", VendorName = "CopyMaster" });
            Assert.True(connection.Connect().Success);
            var manager = new LocalCopyTradingRequestManager();
            var operations = new List<(string, RequiredOperation)>();
            void OnHistory(OrderHistory order)
            {
                if (order.Connection == connection && order.Account.Id == "MASTER")
                    operations.Add((order.Id, manager.SaveOrderAndGetRequiredOperation(order)));
            }
            Core.Instance.OrdersHistoryAdded += OnHistory;
            try
            {
                vendor.Report("O1", OrderStatus.Opened, 100);              // a new master order is placed on the followers
                vendor.Report("O1", OrderStatus.Opened, 100);              // a repeated report changes nothing
                vendor.Report("O1", OrderStatus.Modified, 99.75);          // a moved price is modified on the followers
                vendor.Report("O1", OrderStatus.Modified, 99.75, 2, "G1"); // only the group changed: the copies are linked
                vendor.Report("O1", OrderStatus.Modified, 99.75, 2, "G1", 0, 98);   // a stop loss added on the master is modified
                vendor.Report("O1", OrderStatus.Modified, 99.75, 2, "G1", 0, 98);   // the same stop loss again changes nothing
                vendor.Report("O1", OrderStatus.Filled, 99.75, 2, "G1", 2); // the fill closes the followers' copies once
                vendor.Report("O1", OrderStatus.Filled, 99.75, 2, "G1", 2);
                vendor.Report("O2", OrderStatus.PartiallyFilled, 101, 4, null, 1); // first seen part filled: placed aggressively
                vendor.Report("O2", OrderStatus.PartiallyFilled, 101, 4, null, 2); // same execution price: nothing to move
                vendor.Report("O3", OrderStatus.Opened, 98);
                vendor.Report("O3", OrderStatus.Cancelled, 98);            // a cancelled master order is cancelled on the followers
                Assert.Equal(new[]
                {
                    ("O1", RequiredOperation.PlaceOrder), ("O1", RequiredOperation.None), ("O1", RequiredOperation.ModifyOrder),
                    ("O1", RequiredOperation.LinkOrders), ("O1", RequiredOperation.ModifyOrder), ("O1", RequiredOperation.None),
                    ("O1", RequiredOperation.ClosePosition), ("O1", RequiredOperation.None),
                    ("O2", RequiredOperation.PlaceOrderAggressive), ("O2", RequiredOperation.None),
                    ("O3", RequiredOperation.PlaceOrder), ("O3", RequiredOperation.CancelOrder),
                }, operations);
            }
            finally
            {
                Core.Instance.OrdersHistoryAdded -= OnHistory;
                connection.Disconnect();
            }
        }
    }
}
