/*
 * Exercises local copy trading from several sides: a request manager that turns each report of a
 * master order into the operation the followers need, bots that copy a lead account's orders or
 * positions onto two followers, the panel's bot table and log, the bot and symbol-mapping screens,
 * the panel's saved general settings and the bot screen's validation order. Two in-memory vendors
 * play the broker: one only pushes order reports, the other also keeps the followers' working
 * orders and net positions under locks so the tests can poll them. Core.Instance and
 * LocalCopyTradingBotRepository.Instance are shared by every test, so each test connects under its
 * own vendor name, filters by its own connection and, in finally, removes its bots and
 * disconnects. The bot tests follow one order: connect, add the bot to the repository, activate
 * it, wait until its algorithm runs, trade on the lead, then poll the followers with a 10-second
 * SpinUntil.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;
using LocalCopyTradingPanel;
using LocalCopyTradingPanel.BusinessLayer;
using LocalCopyTradingPanel.CopyTrading;
using LocalCopyTradingPanel.Misc;
using LocalCopyTradingPanel.Misc.Managers;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Table;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;
using TradingPlatform.BusinessLayer.DataBinding;
using System.Windows.Input;
using PlatformHost;
using SyteNoServer;
using LocalCopyTradingPanel.Models;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.Table;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.Table.Abstractions;
using Xunit;

namespace Program.Tests
{
    /// <summary>The local copy trading's rules (014) on the master account's orders, as its broker reports them.</summary>
    public class CopyTradingTests
    {
        /// <summary>A broker with a master and a follower account that reports the changes of the master's orders.</summary>
        private sealed class MasterVendor : Vendor
        {
            /// <summary>
            /// One symbol, CPY, with a tick of 0.25 worth 12.5 and lots from 1 to 100 in steps of
            /// 1.
            /// </summary>
            public override IList<MessageSymbol> GetSymbols(CancellationToken token) => new List<MessageSymbol>
            {
                new MessageSymbol("CPY") { Name = "CPY", QuotingCurrencyAssetID = "USD", VariableTickList = new List<VariableTick> { new VariableTick(0.25, 12.5) }, MinLot = 1, MaxLot = 100, LotStep = 1 },
            };

            /// <summary>
            /// The master holds 10000 and the follower 5000; only the master's reports are produced
            /// by Report.
            /// </summary>
            public override IList<MessageAccount> GetAccounts(CancellationToken token) => new List<MessageAccount>
            {
                new MessageAccount { AccountId = "MASTER", AccountName = "MASTER", AssetId = "USD", Balance = 10000 },
                new MessageAccount { AccountId = "FOLLOWER", AccountName = "FOLLOWER", AssetId = "USD", Balance = 5000 },
            };

            /// <summary>
            /// Market and limit orders, both GTC, are the only order types this vendor offers.
            /// </summary>
            public override IList<OrderType> GetAllowedOrderTypes(CancellationToken token) => new OrderType[] { new MarketOrderType(TimeInForce.GTC), new LimitOrderType(TimeInForce.GTC) };

            /// <summary>
            /// Every report is a limit buy on MASTER; the optional arguments are passed by position
            /// in the test, so their order (quantity, group, filled, stop loss, time) matters. A
            /// NaN stop loss gives an empty stop-loss list, any other value gives one stop-loss
            /// item at that price, and a null time becomes the current UTC time.
            /// </summary>
            public void Report(string orderId, OrderStatus status, double price, double quantity = 2, string groupId = null, double filled = 0, double stopLoss = double.NaN, DateTime? time = null) =>
                this.PushMessage(new MessageOrderHistory("CPY")
                {
                    OrderId = orderId, AccountId = "MASTER", Side = Side.Buy, OrderTypeId = OrderType.Limit, Price = price, TotalQuantity = quantity,
                    FilledQuantity = filled, Status = status, GroupId = groupId, TimeInForce = TimeInForce.GTC, LastUpdateTime = time ?? DateTime.UtcNow,
                    StopLossItems = double.IsNaN(stopLoss) ? new List<SlTpHolder>() : new List<SlTpHolder> { SlTpHolder.CreateSL(stopLoss) },
                });
        }

        /// <summary>
        /// Feeds each master report that the platform raises as order history to the request
        /// manager and records the returned operation, then compares the whole sequence at once.
        /// </summary>
        [Fact]
        public void MasterOrderChangesGiveTheCopyOperationForTheFollowers()
        {
            var vendor = new MasterVendor();
            // The factory returns the one vendor instance created above, so the test can push
            // reports on the same object the connection uses.
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = "CopyMaster" }, () => vendor);
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = "CopyMaster", VendorName = "CopyMaster" });
            Assert.True(connection.Connect().Success);
            var manager = new LocalCopyTradingRequestManager();
            var operations = new List<(string, RequiredOperation)>();
            // Core.Instance raises history for every connection, so the handler keeps only this
            // connection's MASTER orders; other tests' connections cannot add entries to the list.
            void OnHistory(OrderHistory order)
            {
                if (order.Connection == connection && order.Account.Id == "MASTER")
                    operations.Add((order.Id, manager.SaveOrderAndGetRequiredOperation(order)));
            }
            // The assertion follows the reports with no waiting, so the test relies on each pushed
            // message raising OrdersHistoryAdded before Report returns.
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
                // A second identical Filled report, expected to give None, so a fill closes the
                // copies only once.
                vendor.Report("O1", OrderStatus.Filled, 99.75, 2, "G1", 2);
                vendor.Report("O2", OrderStatus.PartiallyFilled, 101, 4, null, 1); // first seen part filled: placed aggressively
                vendor.Report("O2", OrderStatus.PartiallyFilled, 101, 4, null, 2); // same execution price: nothing to move
                // O3 is first seen as Opened, which the expected list maps to PlaceOrder before
                // its cancellation.
                vendor.Report("O3", OrderStatus.Opened, 98);
                vendor.Report("O3", OrderStatus.Cancelled, 98);            // a cancelled master order is cancelled on the followers
                // part filled two minutes ago and still working: the clean-up keeps it, so its next fill is no new order
                vendor.Report("O4", OrderStatus.PartiallyFilled, 101, 4, null, 1, double.NaN, DateTime.UtcNow.AddMinutes(-2));
                // Runs between O4's two reports; the expected list gives None for O4's second
                // report, so the clean-up left O4 known to the manager even though its last update
                // was two minutes old.
                manager.CleanUpProcessedOrders();
                vendor.Report("O4", OrderStatus.PartiallyFilled, 101, 4, null, 2);
                // Fourteen expected pairs, one for each of the fourteen reports above in the order
                // they were pushed; an extra or missing history event makes the sequences differ.
                Assert.Equal(new[]
                {
                    ("O1", RequiredOperation.PlaceOrder), ("O1", RequiredOperation.None), ("O1", RequiredOperation.ModifyOrder),
                    ("O1", RequiredOperation.LinkOrders), ("O1", RequiredOperation.ModifyOrder), ("O1", RequiredOperation.None),
                    ("O1", RequiredOperation.ClosePosition), ("O1", RequiredOperation.None),
                    ("O2", RequiredOperation.PlaceOrderAggressive), ("O2", RequiredOperation.None),
                    ("O3", RequiredOperation.PlaceOrder), ("O3", RequiredOperation.CancelOrder),
                    ("O4", RequiredOperation.PlaceOrderAggressive), ("O4", RequiredOperation.None),
                }, operations);
            }
            finally
            {
                // Unsubscribing in finally keeps the handler off the shared Core when an assertion
                // fails, so later tests' history does not reach this manager.
                Core.Instance.OrdersHistoryAdded -= OnHistory;
                connection.Disconnect();
            }
        }

        /// <summary>A broker with a lead account and two followers: it reports the changes of the lead's orders, and keeps
        /// the orders placed on the followers working, at the asked price, until they are modified or cancelled.</summary>
        private sealed class CopyBroker : Vendor
        {
            /// <summary>
            /// Working limit orders by order id; ModifyOrder changes the stored message in place
            /// and pushes that same object again.
            /// </summary>
            private readonly Dictionary<string, MessageOpenOrder> orders = new Dictionary<string, MessageOpenOrder>();
            /// <summary>
            /// Net market position per account id: buys add and sells subtract the quantity.
            /// </summary>
            private readonly Dictionary<string, double> positions = new Dictionary<string, double>();
            /// <summary>
            /// One counter numbers both market ids ("M") and limit ids ("C"); Interlocked keeps ids
            /// distinct when requests arrive from several threads.
            /// </summary>
            private int lastId;

            public override IList<MessageSymbol> GetSymbols(CancellationToken token) => new List<MessageSymbol>
            {
                new MessageSymbol("CPY") { Name = "CPY", QuotingCurrencyAssetID = "USD", VariableTickList = new List<VariableTick> { new VariableTick(0.25, 12.5) }, MinLot = 1, MaxLot = 100, LotStep = 1 },
            };

            /// <summary>The net position of an account (bought less sold at market).</summary>
            public double Position(string accountId)
            {
                // The lock matches PlaceOrder's writes while a test polls from SpinUntil; an
                // account that never traded reads as 0.
                lock (this.positions)
                    return this.positions.GetValueOrDefault(accountId);
            }

            /// <summary>
            /// Balances 10000, 5000 and 20000; F1's balance-based share of a lead quantity is
            /// 5000/10000, half of it.
            /// </summary>
            public override IList<MessageAccount> GetAccounts(CancellationToken token) => new List<MessageAccount>
            {
                new MessageAccount { AccountId = "LEAD", AccountName = "LEAD", AssetId = "USD", Balance = 10000 },
                new MessageAccount { AccountId = "F1", AccountName = "F1", AssetId = "USD", Balance = 5000 },
                new MessageAccount { AccountId = "F2", AccountName = "F2", AssetId = "USD", Balance = 20000 },
            };

            public override IList<OrderType> GetAllowedOrderTypes(CancellationToken token) => new OrderType[] { new MarketOrderType(TimeInForce.GTC), new LimitOrderType(TimeInForce.GTC) };

            /// <summary>The working orders of an account: (price, quantity) each.</summary>
            public (double, double)[] Orders(string accountId)
            {
                // A snapshot array taken under the lock, so the caller's SequenceEqual checks
                // never see the dictionary change mid-read. Only limit orders appear here, because
                // market orders are never stored.
                lock (this.orders)
                    return this.orders.Values.Where(o => o.AccountId == accountId).Select(o => (o.Price, o.TotalQuantity)).ToArray();
            }

            /// <summary>
            /// Market orders only move the account's net position and push that position's state;
            /// every other order type is kept as a working order at the asked price.
            /// </summary>
            public override TradingOperationResult PlaceOrder(PlaceOrderRequestParameters parameters)
            {
                // Example: F1 buys 1 from flat, net becomes 1 and an open Buy position of 1 is
                // pushed; a later sell of 1 brings net to 0 and a close is pushed instead.
                if (parameters.OrderTypeId == OrderType.Market)
                {
                    double net;
                    lock (this.positions)
                        net = this.positions[parameters.AccountId] = this.positions.GetValueOrDefault(parameters.AccountId) + (parameters.Side == Side.Buy ? parameters.Quantity : -parameters.Quantity);
                    // The position id is "P" plus the account id, so each account has a single
                    // position that each push updates or closes; its open price is always 100.
                    this.PushMessage(net == 0 ? new MessageClosePosition { PositionId = "P" + parameters.AccountId }
                        : new MessageOpenPosition("CPY") { PositionId = "P" + parameters.AccountId, AccountId = parameters.AccountId, Side = net > 0 ? Side.Buy : Side.Sell, Quantity = Math.Abs(net), OpenPrice = 100 });
                    // Market orders get an "M" id and are not kept, so they never show in Orders.
                    return TradingOperationResult.CreateSuccess(parameters.RequestId, "M" + Interlocked.Increment(ref this.lastId));
                }
                // Limit (or any non-market) order: a new "C" id, status Opened, the requested
                // side, price and quantity.
                var order = new MessageOpenOrder("CPY")
                {
                    OrderId = "C" + Interlocked.Increment(ref this.lastId), AccountId = parameters.AccountId, Status = OrderStatus.Opened, OrderTypeId = parameters.OrderTypeId,
                    Side = parameters.Side, TotalQuantity = parameters.Quantity, Price = parameters.Price, TimeInForce = TimeInForce.GTC,
                };
                lock (this.orders)
                    this.orders[order.OrderId] = order;
                // The order is stored before it is pushed, so a reaction to the push that modifies
                // or cancels it finds it in the dictionary.
                this.PushMessage(order);
                return TradingOperationResult.CreateSuccess(parameters.RequestId, order.OrderId);
            }

            /// <summary>
            /// The indexer throws for an id that is not a working order; for a known id the price
            /// and quantity are replaced and the same message is pushed as the update.
            /// </summary>
            public override TradingOperationResult ModifyOrder(ModifyOrderRequestParameters parameters)
            {
                MessageOpenOrder order;
                lock (this.orders)
                {
                    order = this.orders[parameters.OrderId];
                    order.Price = parameters.Price;
                    order.TotalQuantity = parameters.Quantity;
                }
                this.PushMessage(order);
                return TradingOperationResult.CreateSuccess(parameters.RequestId, parameters.OrderId);
            }

            /// <summary>
            /// Removing an unknown id is a no-op, yet a close message is still pushed for it.
            /// </summary>
            public override TradingOperationResult CancelOrder(CancelOrderRequestParameters parameters)
            {
                lock (this.orders)
                    this.orders.Remove(parameters.Order.Id);
                this.PushMessage(new MessageCloseOrder { OrderId = parameters.Order.Id });
                return TradingOperationResult.CreateSuccess(parameters.RequestId, parameters.Order.Id);
            }

            /// <summary>The lead's limit buy changed (as the lead's trader placed, moved or cancelled it).</summary>
            public void Lead(string orderId, OrderStatus status, double price, double quantity = 2) =>
                this.PushMessage(new MessageOrderHistory("CPY")
                {
                    OrderId = orderId, AccountId = "LEAD", Side = Side.Buy, OrderTypeId = OrderType.Limit, Price = price, TotalQuantity = quantity,
                    Status = status, TimeInForce = TimeInForce.GTC, LastUpdateTime = DateTime.UtcNow,
                });
        }

        /// <summary>Waits until the started bot's algorithm has seen it active (it looks at its activity once a second, README)
        /// and has taken the lead's baseline (both under its lock).</summary>
        private static void WaitUntilCopying(LocalCopyTradingBot bot)
        {
            // Binding flags for private instance fields, used to reach the bot's algorithm and the
            // processor's state.
            const System.Reflection.BindingFlags Own = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            // The bot's running algorithm object, read from its private _algorithm field.
            var algorithm = typeof(LocalCopyTradingBot).GetField("_algorithm", Own).GetValue(bot);
            // Polls the processor's private running flag for up to 10 seconds and fails the test
            // if it never turns true.
            Assert.True(SpinWait.SpinUntil(() => (bool)typeof(RequestProcessorBase).GetField("running", Own).GetValue(algorithm), TimeSpan.FromSeconds(10)));
            // The processor's lock object is its usedPositionIds field; entering and at once
            // leaving it blocks until its current holder lets go, without keeping it held.
            var lookLock = typeof(RequestProcessorBase).GetField("usedPositionIds", Own).GetValue(algorithm);
            Monitor.Enter(lookLock); // free again once the look that saw it active has taken the baseline
            Monitor.Exit(lookLock);
        }

        /// <summary>Connects a copy broker under the name; a bot for its lead account with the two followers: F1 copies by
        /// the accounts' balances (5000 to 10000: half), F2 with a multiplier of 1.5.</summary>
        private static (Connection, CopyBroker, LocalCopyTradingBot) Connect(string name)
        {
            // Bot log files go to a folder under the system temp path while the tests run.
            FilesHelper.PathLogsFolder = Path.Combine(Path.GetTempPath(), "copy-trading-tests");
            var broker = new CopyBroker();
            // Each caller passes its own name, so vendor registrations and connections in the
            // shared Core do not collide between tests.
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = name }, () => broker);
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = name, VendorName = name });
            Assert.True(connection.Connect().Success);
            // Accounts of this connection only, keyed by id, since other tests' connections also
            // list LEAD, F1 and F2.
            var accounts = Core.Instance.Accounts.Where(a => a.Connection == connection).ToDictionary(a => a.Id);
            // The bot is neither active nor in the repository yet; each test decides how and
            // whether to start it.
            var bot = new LocalCopyTradingBot { Name = "copy", ConnectionId = connection.Id, Account = accounts["LEAD"] };
            // Example for a lead quantity of 2: F1 keeps the default mode and gets 1 (2 ×
            // 5000/10000), F2 gets 3 (2 × 1.5), the figures the tests assert.
            bot.Dependencies = new[]
            {
                new CopyTradersReversePosition(bot) { ConnectionId = connection.Id, Account = accounts["F1"], IsActive = true },
                new CopyTradersReversePosition(bot) { ConnectionId = connection.Id, Account = accounts["F2"], IsActive = true, QuantityMode = LocalCopyTradingQuantityMode.Multiplier, QuantityMultiplier = 1.5 },
            };
            return (connection, broker, bot);
        }

        /// <summary>
        /// Request copying: a lead limit order placed, moved and cancelled must be placed, moved
        /// and cancelled on both followers with their own quantities.
        /// </summary>
        [Fact]
        public void ALeadOrderIsCopiedToTheFollowersByTheirQuantityRules()
        {
            var (connection, broker, bot) = Connect("CopyBroker");
            // The bot comes back from its settings (as the panel keeps it), set to copy requests, and is started.
            var settings = bot.Settings;
            // The settings hold a single localized selector, the algorithm choice; it is set to
            // request copying as its int value.
            settings.OfType<SettingItemSelectorLocalized>().Single().Value = (int)CopyTradingAlgorithmType.RequestCopying;
            // The first bot is disposed and a new one built only from its settings, so what is
            // tested is a bot restored the way the panel keeps it.
            bot.Dispose();
            var restored = new LocalCopyTradingBot { Settings = settings, IsActive = true };
            // Adding the active bot to the repository is what starts it; the SpinUntil checks
            // below absorb its start-up time.
            LocalCopyTradingBotRepository.Instance.Add(restored);
            try
            {
                // Lead limit buy of 2 at 100: F1 must work 1 and F2 3 at the same price.
                broker.Lead("L1", OrderStatus.Opened, 100);
                Assert.True(SpinWait.SpinUntil(() => broker.Orders("F1").SequenceEqual(new[] { (100.0, 1.0) }) && broker.Orders("F2").SequenceEqual(new[] { (100.0, 3.0) }), TimeSpan.FromSeconds(10)));
                // 99.75 is one tick below 100; both copies must move there with unchanged
                // quantities.
                broker.Lead("L1", OrderStatus.Modified, 99.75);
                Assert.True(SpinWait.SpinUntil(() => broker.Orders("F1").SequenceEqual(new[] { (99.75, 1.0) }) && broker.Orders("F2").SequenceEqual(new[] { (99.75, 3.0) }), TimeSpan.FromSeconds(10)));
                // Once the lead's order is cancelled, both followers must have no working orders
                // left.
                broker.Lead("L1", OrderStatus.Cancelled, 99.75);
                Assert.True(SpinWait.SpinUntil(() => broker.Orders("F1").Length == 0 && broker.Orders("F2").Length == 0, TimeSpan.FromSeconds(10)));
                // The bot's history must hold a Trading-level entry naming this connection.
                Assert.Contains(restored.GetHistory(DateTime.MinValue, DateTime.MaxValue), e => e.Type == LoggingLevel.Trading && e.ConnectionName == "CopyBroker");
            }
            finally
            {
                // Removing the bot from the shared repository in finally keeps it from copying in
                // later tests.
                LocalCopyTradingBotRepository.Instance.Remove(restored);
                connection.Disconnect();
            }
        }

        /// <summary>
        /// A follower set to the lead's own account must be cleared when a never-started bot is
        /// disposed.
        /// </summary>
        [Fact]
        public void ADraftBotsFollowerOnTheLeadsAccountIsDroppedWhenTheDraftIsDisposed()
        {
            var (connection, _, bot) = Connect("CopySame");
            try
            {
                // Puts the first follower on the same account as the lead.
                bot.Dependencies[0].Account = bot.Account;
                bot.Dispose();   // never started: the bot's check has no log to write to
                // Dispose has emptied that follower's account.
                Assert.Null(bot.Dependencies[0].Account);
            }
            finally
            {
                connection.Disconnect();
            }
        }

        /// <summary>
        /// The algorithm selector is left as built here, unlike the request-copying test, and the
        /// followers' net positions must follow the lead's market trades.
        /// </summary>
        [Fact]
        public void PortfolioCopyingKeepsTheFollowersPositionsInStepWithTheLeads()
        {
            var (connection, broker, bot) = Connect("CopyPortfolio");
            // Activated before it is added, so the repository receives a bot that is already on.
            bot.IsActive = true;
            LocalCopyTradingBotRepository.Instance.Add(bot);
            try
            {
                var lead = bot.Account;
                // A lead market buy of 2 through Core reaches CopyBroker.PlaceOrder, which pushes
                // LEAD's open position that the bot copies.
                Assert.Equal(TradingOperationResultStatus.Success, Core.Instance.PlaceOrder(new PlaceOrderRequestParameters { Symbol = Core.Instance.Symbols.Single(s => s.Connection == connection), Account = lead, Side = Side.Buy, Quantity = 2, OrderTypeId = OrderType.Market }).Status);
                // Expected 1 on F1 and 3 on F2, by their quantity rules.
                Assert.True(SpinWait.SpinUntil(() => broker.Position("F1") == 1 && broker.Position("F2") == 3, TimeSpan.FromSeconds(10)));
                // Selling the 2 back flattens the lead; both followers must return to 0, so the
                // bot must sell 1 and 3 to close them.
                Assert.Equal(TradingOperationResultStatus.Success, Core.Instance.PlaceOrder(new PlaceOrderRequestParameters { Symbol = Core.Instance.Symbols.Single(s => s.Connection == connection), Account = lead, Side = Side.Sell, Quantity = 2, OrderTypeId = OrderType.Market }).Status);
                Assert.True(SpinWait.SpinUntil(() => broker.Position("F1") == 0 && broker.Position("F2") == 0, TimeSpan.FromSeconds(10)));
            }
            finally
            {
                LocalCopyTradingBotRepository.Instance.Remove(bot);
                connection.Disconnect();
            }
        }
            /// <summary>
            /// Drives the panel as a user would: the bot's row, its cells, its start button and its
            /// log table.
            /// </summary>
            [Fact]
        public void ThePanelListsTheBotsStartsOneAndShowsItsLog()
        {
            var (connection, broker, bot) = Connect("CopyPanel");
            LocalCopyTradingBotRepository.Instance.Add(bot);
            // The panel class shares its name with its namespace, so it is given with global:: and
            // its full name.
            var window = PluginWindows.Open<global::LocalCopyTradingPanel.LocalCopyTradingPanel>();
            try
            {
                // The plugin's own table lists the bots.
                var bots = ((TablePlugin)window.Plugin).Table;
                // The log table is the only other Table renderer in the window.
                var logs = (Table)window.RenderingControls.Single(c => c.Renderer is Table && c.Renderer != bots).Renderer;
                var row = bots.RowsArray.Single(r => r.item.DataObject == bot);
                Assert.Equal("copy", row.item.GetCellValue(LocalCopyTradingTableItem.COLUMN_NAME).Item2);
                // The dependencies cell holds each follower's connection name joined with ", ";
                // both followers are on CopyPanel.
                Assert.Equal("CopyPanel, CopyPanel", row.item.GetCellValue(LocalCopyTradingTableItem.COLUMN_DEPENDENCIES).Item2);

                // the user selects the bot (its log shows) and starts it with its row's button: the lead's trade is copied
                bots.SelectRow(row);
                // After selection the bots table offers exactly one context-menu item with this
                // text.
                Assert.Single(bots.ContextMenuItems, i => i.Text == "COPY_XP_CODE");
                // The activation cell's button starts the bot; the call returns true when the
                // click was taken.
                Assert.True(bots.ClickCellButton(row, LocalCopyTradingTableItem.COLUMN_INSTANCE_IS_ACTIVATED));
                Assert.True(bot.IsActive);
                // Waits for the algorithm before trading, so the lead's buy is not missed.
                WaitUntilCopying(bot);
                Assert.Equal(TradingOperationResultStatus.Success, Core.Instance.PlaceOrder(new PlaceOrderRequestParameters { Symbol = Core.Instance.Symbols.Single(s => s.Connection == connection), Account = bot.Account, Side = Side.Buy, Quantity = 2, OrderTypeId = OrderType.Market }).Status);
                Assert.True(SpinWait.SpinUntil(() => broker.Position("F1") == 1 && broker.Position("F2") == 3, TimeSpan.FromSeconds(10)));
                // The log rows are read under a lock on their array because they are added from
                // another thread; an entry for CopyPanel shows the selected bot's log filled in.
                Assert.True(SpinWait.SpinUntil(() => { lock (logs.RowsArray) return logs.RowsArray.Any(r => r.item.DataObject is LocalCopyTradingLoggerEvent { ConnectionName: "CopyPanel" }); }, TimeSpan.FromSeconds(10)));
            }
            finally
            {
                // Closing the window before removing the bot and disconnecting leaves no open
                // panel for later tests.
                window.Close();
                LocalCopyTradingBotRepository.Instance.Remove(bot);
                connection.Disconnect();
            }
        }
            /// <summary>
            /// The same copying over a connection built from a registered connection module talking
            /// to a local market server, with the bot created through the panel's own screen.
            /// </summary>
            [Fact]
        public void ABotAddedFromItsScreenAndStartedCopiesTheLeadsTradeOnThe103Connection()
        {
            // Quotes are sent with no interval; one user, two accounts (20000 and 10000) and one
            // contract with a single quote of 100 / 100.25.
            var data = new MarketData
            {
                QuoteIntervalMs = 0,
                Users = { new UserData { UserName = "demo", Password = "key" } },
                Accounts = { new AccountData { Id = 1, Name = "LEAD", Balance = 20000 }, new AccountData { Id = 2, Name = "FOLLOW", Balance = 10000 } },
                Contracts = { new ContractData { Id = "CON.ES.Z26", Name = "ESZ6", TickSize = 0.25, TickValue = 12.5, Quotes = { new QuoteData { Bid = 100, Ask = 100.25 } } } },
            };
            // Starts the market server on the data above; its address goes into the connection
            // settings.
            var server = StandInServer.Start(data);
            // Starts the audit gateway whose first URL the connection is given.
            var audit = UsersAuditGateway.AuditGateway.Start().App;
            var registry = new ModuleRegistry();
            // The module's assembly is registered so CreateConnection can find it by name.
            registry.Register(typeof(SyteNo.SyteNo).Assembly);
            // The connection is created from name/value settings: credentials matching the user
            // above and the addresses of both servers.
            var connection = ConnectionCommands.CreateConnection(registry, "SyteNo", new Dictionary<string, string>
            {
                ["Username"] = "demo", ["Password"] = "key", ["ServerAddress"] = StandInServer.Address(server), ["AuditAddress"] = audit.Urls.First(),
            });
            Assert.True(connection.Connect().Success);
            // Looks accounts up by name on this connection only, since the test gives no ids.
            Account Find(string name) => Core.Instance.Accounts.Single(a => a.Connection == connection && a.Name == name);
            // The bot screen is registered as a plugin so the panel's toolbar can open it.
            Application.Instance.RegisterPlugin(typeof(LocalCopyTradingBotScreen));
            var window = PluginWindows.Open<global::LocalCopyTradingPanel.LocalCopyTradingPanel>();
            // Null until the bot is found in the repository, so finally removes it only if it was
            // created.
            LocalCopyTradingBot bot = null;
            try
            {
                // the user adds a bot with the toolbar's button (agreeing to the first-use terms): its screen opens
                window.RenderingControls.Select(c => c.Renderer).OfType<ToolBarRenderer>().SelectMany(t => t.Items).OfType<ToolBarRendererButtonItem>().Single(i => i.Glyph == global::LocalCopyTradingPanel.Resources.GearWheelGlyph).Click();
                // Answers Yes to every pending message box, which accepts the first-use terms.
                foreach (var box in Application.Instance.Notifications.MessageBoxes)
                    Application.Instance.Notifications.Answer(box, MessageBoxResult.Yes);
                // The most recently opened bot screen that is still open.
                var screen = Application.Instance.OpenedWindows.Last(w => w.Plugin is LocalCopyTradingBotScreen && !w.IsClosed);
                // The screen's view model is its private _viewModel field.
                var settings = (BotSettingsViewModel)typeof(LocalCopyTradingBotScreen).GetField("_viewModel", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(screen.Plugin);
                // Runs a view-model command by its bound name, as a button bound to it would.
                void Run(string command) => ((ICommand)Binding.Find(settings, command).GetValue(settings)).Execute(null);

                // it names the bot, picks the lead account, adds a follower (multiplier 1) and saves: the panel lists the bot
                settings.Name = "copy-103";
                settings.SelectedConnection = connection.Info;
                settings.SelectedAccount = Find("LEAD");
                Run("addCommand");
                // The follower's connection is set explicitly before its account.
                settings.Dependencies.Single().ConnectionId = connection.Id;
                settings.Dependencies.Single().Account = Find("FOLLOW");
                // "command" saves the bot; the screen is expected to close on success.
                Run("command");
                Assert.True(screen.IsClosed);
                // The saved bot is found in the repository by the name given above.
                bot = LocalCopyTradingBotRepository.Instance.Single(b => b.Name == "copy-103");
                var bots = ((TablePlugin)window.Plugin).Table;
                var row = bots.RowsArray.Single(r => r.item.DataObject == bot);

                // started from its row, it copies the lead's market buy to the follower
                Assert.True(bots.ClickCellButton(row, LocalCopyTradingTableItem.COLUMN_INSTANCE_IS_ACTIVATED));
                WaitUntilCopying(bot);
                Assert.Equal(TradingOperationResultStatus.Success, Core.Instance.PlaceOrder(new PlaceOrderRequestParameters { Symbol = Core.Instance.Symbols.Single(s => s.Connection == connection && s.Name == "ESZ6"), Account = Find("LEAD"), Side = Side.Buy, Quantity = 2, OrderTypeId = OrderType.Market }).Status);
                // A lead buy of 2 becomes a follower buy of 2 (multiplier 1); positions come from
                // the connection, so this polls Core.Instance.Positions.
                Assert.True(SpinWait.SpinUntil(() => Core.Instance.Positions.Any(p => p.Account == Find("FOLLOW") && p.Side == Side.Buy && p.Quantity == 2), TimeSpan.FromSeconds(10)));
            }
            finally
            {
                // Cleanup order: window, bot, connection, then both servers, each stop waited for
                // so the next test starts clean.
                window.Close();
                if (bot != null)
                    LocalCopyTradingBotRepository.Instance.Remove(bot);
                connection.Disconnect();
                server.StopAsync().Wait();
                audit.StopAsync().Wait();
            }
        }
            /// <summary>
            /// A symbol map chosen on the mapping screen must make the follower trade the mapped
            /// symbol instead of the lead's.
            /// </summary>
            [Fact]
        public void ASymbolMappedOnTheMappingScreenIsWhatTheFollowerTradesForTheLeadsSymbol()
        {
            // Two contracts, ESZ6 and NQZ6, with equal balances on both accounts.
            var data = new MarketData
            {
                QuoteIntervalMs = 0,
                Users = { new UserData { UserName = "demo", Password = "key" } },
                Accounts = { new AccountData { Id = 1, Name = "LEAD", Balance = 20000 }, new AccountData { Id = 2, Name = "FOLLOW", Balance = 20000 } },
                Contracts =
                {
                    new ContractData { Id = "CON.MAP.ES", Name = "ESZ6", TickSize = 0.25, TickValue = 12.5, Quotes = { new QuoteData { Bid = 100, Ask = 100.25 } } },
                    new ContractData { Id = "CON.MAP.NQ", Name = "NQZ6", TickSize = 0.25, TickValue = 5, Quotes = { new QuoteData { Bid = 200, Ask = 200.25 } } },
                },
            };
            var server = StandInServer.Start(data);
            var audit = UsersAuditGateway.AuditGateway.Start().App;
            var registry = new ModuleRegistry();
            registry.Register(typeof(SyteNo.SyteNo).Assembly);
            var connection = ConnectionCommands.CreateConnection(registry, "SyteNo", new Dictionary<string, string>
            {
                ["Username"] = "demo", ["Password"] = "key", ["ServerAddress"] = StandInServer.Address(server), ["AuditAddress"] = audit.Urls.First(),
            });
            Assert.True(connection.Connect().Success);
            // Account and symbol lookups are limited to this connection, since other connections
            // use the same names.
            Account Find(string name) => Core.Instance.Accounts.Single(a => a.Connection == connection && a.Name == name);
            Symbol Symbol(string name) => Core.Instance.Symbols.Single(s => s.Connection == connection && s.Name == name);
            // Reads a screen's private _viewModel field as the given view-model type.
            T ViewModel<T>(NativeWindow w) => (T)w.Plugin.GetType().GetField("_viewModel", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(w.Plugin);
            void Run(object viewModel, string command) => ((ICommand)Binding.Find(viewModel, command).GetValue(viewModel)).Execute(null);
            // Registers the mapping screen so the bot screen's command can open it.
            Application.Instance.RegisterPlugin(typeof(LocalCopySymbolsMappingScreen));
            var bot = new LocalCopyTradingBot();
            // The bot screen is opened directly on a new bot, with a save callback that adds it to
            // the repository.
            var botScreen = PluginWindows.Open<LocalCopyTradingBotScreen>(new PluginParameters(Constants.ModeParam, bot)
                .Add(Constants.OnSaveCallback, new Action<LocalCopyTradingBot>(LocalCopyTradingBotRepository.Instance.Add)));
            try
            {
                // the bot screen: lead and follower, then its symbols command opens the mapping screen with the bot
                var settings = ViewModel<BotSettingsViewModel>(botScreen);
                // Name, lead connection and lead account must be set before a follower is added.
                settings.Name = "mapped";
                settings.SelectedConnection = connection.Info;
                settings.SelectedAccount = Find("LEAD");
                Run(settings, "addCommand");
                settings.Dependencies.Single().Account = Find("FOLLOW");
                // Opens the mapping screen for the bot being edited.
                Run(settings, "openSymbolsMappingScreenCommand");
                var screen = Application.Instance.OpenedWindows.Last(w => w.Plugin is LocalCopySymbolsMappingScreen && !w.IsClosed);

                // a map added (copy exact symbol) shows as a column of the table: the user picks its lead symbol and the symbol to trade for it
                // (by their ids: other tests' connections have symbols of these names)
                screen.Browser.RaiseEvent("CopyExactSymbolButton", "click");
                // The mapping screen holds a single table view controller.
                var table = screen.Browser.ViewControllers.OfType<TableViewController>().Single();
                // After one click the table has exactly one map column.
                var map = table.Columns.OfType<SymbolMapModel>().Single();
                // One follower row holds the follower's maps.
                var follower = table.Rows.OfType<DependencySymbolMapsModel>().Single();
                // Lookups load asynchronously; picking before they finish could be lost.
                Assert.True(SpinWait.SpinUntil(() => !map.IsLoading && !follower.Maps.Single().IsLoading, TimeSpan.FromSeconds(10)));
                // Picking raises the change event on the cell's symbol-lookup element, whose id is
                // the cell's element id plus the lookup suffix.
                void Pick(ITableDataObject row, string symbol) =>
                    screen.Browser.RaiseEvent(((ViewController)table.GetCell(row, map)).ElementId + Components.SymbolLookup + "_value", "change", symbol);
                // The first row takes the lead's symbol and the second row the follower's, both by
                // id.
                Pick(table.Rows.First(), Symbol("ESZ6").Id);
                Pick(table.Rows.ElementAt(1), Symbol("NQZ6").Id);
                // The map now pairs ESZ6 on the lead with NQZ6 on the follower.
                Assert.Equal((Symbol("ESZ6"), Symbol("NQZ6")), (map.ParentSymbol, map.ChildSymbol));
                Assert.True(SpinWait.SpinUntil(() => !follower.Maps.Single().IsLoading, TimeSpan.FromSeconds(10)));
                // two more maps: the second finds no lead symbol left to take and is left out when the maps are saved
                screen.Browser.RaiseEvent("CopyExactSymbolButton", "click");
                screen.Browser.RaiseEvent("CopyExactSymbolButton", "click");
                // The newest map has no lead symbol, as the comment above expects.
                Assert.Null(table.Columns.OfType<SymbolMapModel>().Last().ParentSymbol);
                // This button saves the maps and closes the screen, leaving out the map without a
                // lead symbol.
                screen.Browser.RaiseEvent("ExtendFoundItemsButton", "click");
                Assert.True(screen.IsClosed);

                // the bot saved and started: the lead's buy of ESZ6 is copied to the follower as NQZ6
                Run(settings, "command");
                bot.IsActive = true;
                // Activated directly, then waited for before the lead trades.
                WaitUntilCopying(bot);
                Assert.Equal(TradingOperationResultStatus.Success, Core.Instance.PlaceOrder(new PlaceOrderRequestParameters { Symbol = Symbol("ESZ6"), Account = Find("LEAD"), Side = Side.Buy, Quantity = 2, OrderTypeId = OrderType.Market }).Status);
                // The follower must hold NQZ6 with quantity 2 for the lead's ESZ6 buy.
                Assert.True(SpinWait.SpinUntil(() => Core.Instance.Positions.Any(p => p.Account == Find("FOLLOW") && p.Symbol == Symbol("NQZ6") && p.Quantity == 2), TimeSpan.FromSeconds(10)));
                // And must hold no ESZ6 at all.
                Assert.DoesNotContain(Core.Instance.Positions, p => p.Account == Find("FOLLOW") && p.Symbol == Symbol("ESZ6"));
            }
            finally
            {
                botScreen.Close();
                // Deactivated before removal, so the bot stops before it leaves the repository.
                bot.IsActive = false;
                LocalCopyTradingBotRepository.Instance.Remove(bot);
                connection.Disconnect();
                server.StopAsync().Wait();
                audit.StopAsync().Wait();
            }
        }
            /// <summary>
            /// The panel's general settings must carry the bots and the agreement flag through a
            /// restart.
            /// </summary>
            [Fact]
        public void ThePanelsGeneralSettingsKeepTheBotsAndTheAgreementForTheNextStart()
        {
            var (connection, broker, bot) = Connect("CopyKept");
            LocalCopyTradingBotRepository.Instance.Add(bot);
            // The current agreement flag is saved so finally can restore it for other tests.
            bool agreed = global::LocalCopyTradingPanel.ViewModels.LocalCopyTradingViewModel.IsAgreementsApplied;
            global::LocalCopyTradingPanel.ViewModels.LocalCopyTradingViewModel.IsAgreementsApplied = true;
            // Read while the bot is in the repository and the flag is true, so both are part of
            // what is kept.
            var kept = global::LocalCopyTradingPanel.LocalCopyTradingPanel.GeneralSettings;
            // Emptying the repository and the flag makes the restore below the only source of
            // both.
            LocalCopyTradingBotRepository.Instance.Remove(bot);
            global::LocalCopyTradingPanel.ViewModels.LocalCopyTradingViewModel.IsAgreementsApplied = false;

            // the platform's next start hands the kept settings back
            global::LocalCopyTradingPanel.LocalCopyTradingPanel.GeneralSettings = kept;
            // The restored bot is matched by its unique id.
            var restored = LocalCopyTradingBotRepository.Instance.Single(b => b.UniqueId == bot.UniqueId);
            try
            {
                Assert.True(global::LocalCopyTradingPanel.ViewModels.LocalCopyTradingViewModel.IsAgreementsApplied);
                Assert.Equal(("copy", bot.Account), (restored.Name, restored.Account));
                // F1's default quantity mode comes back as Percentage and F2's as Multiplier, in
                // the order they were added.
                Assert.Equal(new[] { ("F1", LocalCopyTradingQuantityMode.Percentage), ("F2", LocalCopyTradingQuantityMode.Multiplier) },
                    restored.Dependencies.Select(d => (d.Account.Name, d.QuantityMode)));
            }
            finally
            {
                // Restores the flag as it was before the test.
                global::LocalCopyTradingPanel.ViewModels.LocalCopyTradingViewModel.IsAgreementsApplied = agreed;
                LocalCopyTradingBotRepository.Instance.Remove(restored);
                connection.Disconnect();
            }
        }
            /// <summary>
            /// The bot screen's warning names one broken rule at a time, in a fixed order.
            /// </summary>
            [Fact]
        public void TheBotScreenWarnsOfTheFirstBrokenRuleInItsOrder()
        {
            var (connection, broker, other) = Connect("CopyRules");
            // A bot named "copy" in the repository makes that name taken.
            LocalCopyTradingBotRepository.Instance.Add(other);
            // The save callback does nothing, since nothing is saved here.
            var settings = new BotSettingsViewModel(_ => { });
            // Text(key) gives the expected warning for each check below; whole strings are
            // compared.
            string Text(string key) => loc._(key, null, a.bd.쓢쓧());
            try
            {
                // An empty bot is loaded, and the connection and name are then cleared so every
                // rule is broken at first.
                settings.Load(new LocalCopyTradingBot());
                settings.SelectedConnection = null;
                settings.Name = "";
                Assert.Equal(Text(a.bd.쓢쒦()), settings.Warning);   // a name first
                // A name containing "/" moves the warning on to the next rule.
                settings.Name = "a/b";
                Assert.Equal(Text(a.bd.쓢쓝()), settings.Warning);   // one that can name the bot's log folder
                // The name error quotes the character that is not allowed.
                Assert.Contains("/", settings.BotNameError);
                // "copy" is the other bot's name from Connect.
                settings.Name = "copy";
                Assert.Equal(Text(a.bd.쓢쒙()), settings.Warning);   // not another bot's
                // A free name leaves the missing lead connection as the first broken rule.
                settings.Name = "copy 2";
                Assert.Equal(Text(a.bd.쓢쓍()), settings.Warning);   // then the lead's connection
                // With a rule still broken, saving is not allowed.
                Assert.False(settings.IsSaveAllowed);
                // a follower added before the lead's connection is picked has no connection or account yet
                ((ICommand)Binding.Find(settings, "addCommand").GetValue(settings)).Execute(null);
                // Exactly one follower exists, with no account.
                Assert.Null(Assert.Single(settings.Dependencies).Account);
            }
            finally
            {
                // The view model is disposed first, then the other bot is removed and the
                // connection closed.
                settings.Dispose();
                LocalCopyTradingBotRepository.Instance.Remove(other);
                connection.Disconnect();
            }
        }
    }
}
