using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using com.omnesys.rapi;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using Xunit;
using 쑻;

namespace Program.Tests
{
    /// <summary>
    /// The 063 connection's vendor ends the process in its static constructor (its signature and publisher checks),
    /// so its jobs are tested behind that check, through the classes it calls: the handlers it registers on the
    /// R|API callbacks (쑻쓛 over GarmevioCallbacks) and the engine that answers them (the R|API stand-in).
    /// </summary>
    public class GarmevioTests : IDisposable
    {
        private readonly string domain = "garmevio-" + Guid.NewGuid().ToString("N");
        private readonly RSystem system = new RSystem();
        private readonly 쑻쓛 callbacks = new 쑻쓛();
        private readonly BlockingCollection<object> received = new BlockingCollection<object>();
        private readonly REngine engine;
        private readonly AccountInfo account = new AccountInfo { AccountId = "A-1", AccountName = "Evaluation", RmsInfo = new RmsInfo { Status = Constants.ACCOUNT_STATUS_ACTIVE, Currency = "USD" } };

        public GarmevioTests()
        {
            this.system.Users["trader"] = "secret";
            this.system.Accounts.Add(this.account);
            this.system.Instruments.Add(new RefDataInfo("CME", "ESZ6") { ProductCode = "ES", Currency = "USD", TradingSymbol = "ESZ6" });
            this.system.TradeRoutes.Add(new TradeRouteInfo { Exchange = "CME", TradeRoute = "simulator" });
            RSystem.Register(this.domain, this.system);
            this.engine = new REngine(new REngineParams { DomainName = this.domain, AdmCallbacks = new 쑻쒍(), AppName = nameof(GarmevioTests) });
            this.callbacks.쒵(new Action<AlertInfo>(this.received.Add));
            this.callbacks.쒵(new Action<TradeRouteListInfo>(this.received.Add));
            this.callbacks.쒵(new Action<AccountListInfo>(this.received.Add));
            this.callbacks.쒵(new Action<LineInfo>(this.received.Add));
            this.callbacks.쒵(new Action<OrderFillReport>(this.received.Add));
            this.callbacks.쒵(new Action<PnlInfo>(this.received.Add));
        }

        public void Dispose()
        {
            this.engine.shutdown();
            RSystem.Unregister(this.domain);
        }

        [Fact]
        public void LoggingInCompletesEachChannelAndTheTradeRoutesAndAccountsComeBack()
        {
            this.engine.login(this.callbacks.Callbacks, "trader", "secret", "md", "ts", "pnl", "ih");
            var alerts = Enumerable.Range(0, 4).Select(_ => this.Next<AlertInfo>()).ToList();
            Assert.All(alerts, a => Assert.Equal(AlertType.LoginComplete, a.AlertType));
            Assert.Equal(new[] { ConnectionId.MarketData, ConnectionId.TradingSystem, ConnectionId.PnL, ConnectionId.History }, alerts.Select(a => a.ConnectionId).OrderBy(c => c).ToArray());

            this.engine.listTradeRoutes(41L);
            var routes = this.Next<TradeRouteListInfo>();
            Assert.Equal(41L, routes.Context);
            Assert.Equal("simulator", routes.TradeRoutes.Single(r => r.Exchange == "CME").TradeRoute);

            this.engine.getAccounts(Constants.ACCOUNT_STATUS_ACTIVE);
            Assert.Equal("A-1", this.Next<AccountListInfo>().Accounts.Single().AccountId);
        }

        [Fact]
        public void AWrongPasswordFailsTheLogin()
        {
            this.engine.login(this.callbacks.Callbacks, "trader", "guess", null, "ts", null, null);
            Assert.Equal(AlertType.LoginFailed, this.Next<AlertInfo>().AlertType);
        }

        [Fact]
        public void AMarketOrderFillsAtTheBestQuoteAndItsLineFillAndPositionAreReported()
        {
            this.engine.login(this.callbacks.Callbacks, "trader", "secret", null, "ts", "pnl", null);
            this.Next<AlertInfo>();
            this.Next<AlertInfo>();
            this.engine.subscribeOrder(this.account);
            this.engine.subscribePnl(this.account);
            this.system.PublishBest(new BidInfo { Exchange = "CME", Symbol = "ESZ6", Price = 5012.25, Size = 3 }, new AskInfo { Exchange = "CME", Symbol = "ESZ6", Price = 5012.5, Size = 4 });

            this.engine.sendOrderList(new[] { new OrderParams { Account = this.account, Exchange = "CME", Symbol = "ESZ6", BuySellType = Constants.BUY_SELL_TYPE_BUY, OrderType = Constants.ORDER_TYPE_MARKET, Qty = 2, Context = 7L } });

            Assert.Equal(Constants.LINE_STATUS_OPEN, this.Next<LineInfo>().Status);
            var filled = this.Next<LineInfo>();
            Assert.Equal((Constants.LINE_STATUS_COMPLETE, Constants.COMPLETION_REASON_FILL, 2, 5012.5), (filled.Status, filled.CompletionReason, filled.Filled, filled.AvgFillPrice));
            var fill = this.Next<OrderFillReport>();
            Assert.Equal((7L, 5012.5, 2), ((long)fill.Context, fill.FillPrice, fill.FillSize));
            Assert.Equal(2, this.Next<PnlInfo>().Position.Value);
        }

        [Fact]
        public void ASubscribedSymbolsBestBidAndAskReachTheHandlerRegisteredForThem()
        {
            this.callbacks.쒵(new Action<BidInfo, AskInfo>((bid, ask) => this.received.Add((bid, ask))));
            this.engine.login(this.callbacks.Callbacks, "trader", "secret", "md", null, null, null);
            this.Next<AlertInfo>();
            this.engine.subscribe("CME", "ESZ6", SubscriptionFlags.Best, 3L);

            this.system.PublishBest(new BidInfo { Exchange = "CME", Symbol = "ESZ6", Price = 5012.25, Size = 3 }, new AskInfo { Exchange = "CME", Symbol = "ESZ6", Price = 5012.5, Size = 4 });

            var (bid, ask) = this.Next<(BidInfo, AskInfo)>();
            Assert.Equal((5012.25, 3, 5012.5, 4), (bid.Price, bid.Size, ask.Price, ask.Size));
        }

        [Fact]
        public void ACancelledLimitOrdersLineIsCompletedWithTheCancelReason()
        {
            this.engine.login(this.callbacks.Callbacks, "trader", "secret", null, "ts", null, null);
            this.Next<AlertInfo>();
            this.engine.subscribeOrder(this.account);
            this.engine.sendOrderList(new[] { new OrderParams { Account = this.account, Exchange = "CME", Symbol = "ESZ6", BuySellType = Constants.BUY_SELL_TYPE_SELL, OrderType = Constants.ORDER_TYPE_LIMIT, Price = 5100, Qty = 1, Context = 8L } });
            var open = this.Next<LineInfo>();

            this.engine.cancelOrder(this.account, open.OrderNum, Constants.ORDER_ENTRY_TYPE_AUTO, null, string.Empty, null);

            var cancelled = this.Next<LineInfo>();
            Assert.Equal((open.OrderNum, Constants.LINE_STATUS_COMPLETE, Constants.COMPLETION_REASON_CANCEL), (cancelled.OrderNum, cancelled.Status, cancelled.CompletionReason));
        }

        [Fact]
        public void TheConnectorChosenForAConnectionSaysWhetherLevel2IsAggregatedAndAddsItsLicenceRule()
        {
            var connector = new 쑻쓑 { AggregatedLevel2 = true };
            var rules = connector.GetMessageRules(CancellationToken.None);
            Assert.Equal(true, rules.Single(r => r.Name == "Rule.SubscribeToAggregatedLevel2").Value);
            Assert.Contains(rules, r => r is LicenceMessageRule && r.Name == "Connector 1 - Professional");
            Assert.DoesNotContain(new 쑻쓄().GetMessageRules(CancellationToken.None), r => r is LicenceMessageRule);
        }

        [Fact]
        public void AnOrderTypesCancellingAndTriggerSettingsReachTheEngineOrder()
        {
            var parameters = new PlaceOrderRequestParameters();
            parameters.AdditionalParameters = new GarmevioVendor.FlexibleOrderType_CrossLimitIfTouched(TimeInForce.Day).GetOrderSettings(parameters, null);
            parameters.AdditionalParameters.GetItemByPath(GarmevioVendor.CancellingSettings.CancelAfterSecondsType).Value = 1;
            parameters.AdditionalParameters.GetItemByPath(GarmevioVendor.CancellingSettings.CancelAfterSeconds).Value = 30;
            parameters.AdditionalParameters.GetItemByPath(GarmevioVendor.MessagesEx.TriggerConditions).Value = 3u;
            parameters.AdditionalParameters.GetItemByPath(GarmevioVendor.MessagesEx.TriggerPriceID).Value = Constants.PRICE_ID_BEST_BID;
            var order = new OrderParams();

            GarmevioVendor.CancellingSettings.DelayAndCancellingSettings(parameters, order);
            GarmevioVendor.TriggerSettings.TriggerOrderSettings(parameters, order, new RefDataInfo("CME", "ESZ6"));

            Assert.Equal((true, 30, false), (order.CancelAfterFlag, order.CancelAfter, order.CancelSsboeFlag));
            Assert.Equal(("CME", "ESZ6", CmpOperator.CMP_OP_GTE, Constants.PRICE_ID_BEST_BID), (order.TriggerExchange, order.TriggerSymbol, order.TriggerCmpOperator, order.TriggerPriceId));
        }

        private T Next<T>()
        {
            while (this.received.TryTake(out var item, TimeSpan.FromSeconds(10)))
                if (item is T found)
                    return found;
            throw new TimeoutException("No " + typeof(T).Name);
        }
    }
}
