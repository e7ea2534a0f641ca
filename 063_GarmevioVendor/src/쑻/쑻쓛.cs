using System;
using com.omnesys.rapi;
using GarmevioVendor;

namespace 쑻
{
    // Registers the vendor's handlers on the R|API callbacks that the engine logs in with (GarmevioCallbacks).
    internal sealed class 쑻쓛
    {
        public GarmevioCallbacks Callbacks { get; } = new GarmevioCallbacks();

        public void 쒵(Action<AlertInfo> handler) => this.Callbacks.AlertEvent += handler;
        public void 쒵(Action<UserProfileInfo> handler) => this.Callbacks.UserProfileEvent += handler;
        public void 쒵(Action<ExchangeListInfo> handler) => this.Callbacks.ExchangeListEvent += handler;
        public void 쒵(Action<InstrumentSearchInfo> handler) => this.Callbacks.InstrumentSearchEvent += handler;
        public void 쒵(Action<RefDataInfo> handler) => this.Callbacks.RefDataEvent += handler;
        public void 쒵(Action<OptionListInfo> handler) => this.Callbacks.OptionListEvent += handler;
        public void 쒵(Action<InstrumentByUnderlyingInfo> handler) => this.Callbacks.InstrumentByUnderlyingEvent += handler;
        public void 쒵(Action<BinaryContractListInfo> handler) => this.Callbacks.BinaryContractListEvent += handler;
        public void 쒵(Action<BarInfo> handler) => this.Callbacks.BarEvent += handler;
        public void 쒵(Action<BarReplayInfo> handler) => this.Callbacks.BarReplayEvent += handler;
        public void 쒵(Action<TradeInfo> handler) => this.Callbacks.TradePrintEvent += handler;
        public void 쒵(Action<TradeReplayInfo> handler) => this.Callbacks.TradeReplayEvent += handler;
        public void 쒵(Action<AskInfo> handler) => this.Callbacks.BestAskQuoteEvent += handler;
        public void 쒵(Action<BidInfo> handler) => this.Callbacks.BestBidQuoteEvent += handler;
        public void 쒵(Action<OpenPriceInfo> handler) => this.Callbacks.OpenPriceEvent += handler;
        public void 쒵(Action<HighPriceInfo> handler) => this.Callbacks.HighPriceEvent += handler;
        public void 쒵(Action<LowPriceInfo> handler) => this.Callbacks.LowPriceEvent += handler;
        public void 쒵(Action<ClosePriceInfo> handler) => this.Callbacks.ClosePriceEvent += handler;
        public void 쒵(Action<SettlementPriceInfo> handler) => this.Callbacks.SettlementPriceEvent += handler;
        public void 쒵(Action<OpenInterestInfo> handler) => this.Callbacks.OpenInterestEvent += handler;
        public void 쒵(Action<TradeVolumeInfo> handler) => this.Callbacks.TradeVolumeEvent += handler;
        public void 쒵(Action<OrderBookInfo> handler) => this.Callbacks.LimitOrderBookEvent += handler;
        public void 쒵(Action<DboInfo> handler) => this.Callbacks.DboEvent += handler;
        public void 쒵(Action<DboBookRebuildInfo> handler) => this.Callbacks.DboBookRebuildEvent += handler;
        public void 쒵(Action<AccountListInfo> handler) => this.Callbacks.AccountListEvent += handler;
        public void 쒵(Action<AccountUpdateInfo> handler) => this.Callbacks.AccountUpdateEvent += handler;
        public void 쒵(Action<TradeRouteListInfo> handler) => this.Callbacks.TradeRouteListEvent += handler;
        public void 쒵(Action<OrderReplayInfo> handler) => this.Callbacks.OpenOrderReplayEvent += handler;
        public void 쒵(Action<LineInfo> handler) => this.Callbacks.LineUpdateEvent += handler;
        public void 쒵(Action<OrderFailureReport> handler) => this.Callbacks.FailureReportEvent += handler;
        public void 쒵(Action<OrderFillReport> handler) => this.Callbacks.FillReportEvent += handler;
        public void 쒵(Action<OrderRejectReport> handler) => this.Callbacks.RejectReportEvent += handler;
        public void 쒵(Action<PnlInfo> handler) => this.Callbacks.PnlUpdateEvent += handler;
        public void 쒵(Action<PnlReplayInfo> handler) => this.Callbacks.PnlReplayEvent += handler;
        public void 쒵(Action<ExecutionReplayInfo> handler) => this.Callbacks.ExecutionReplayEvent += handler;
        public void 쒵(Action<PriceIncrInfo> handler) => this.Callbacks.PriceIncrUpdateEvent += handler;
        public void 쒵(Action<BracketReplayInfo> handler) => this.Callbacks.BracketReplayEvent += handler;
        public void 쒵(Action<BracketInfo> handler) => this.Callbacks.BracketUpdateEvent += handler;
        public void 쒵(Action<AutoLiquidateInfo> handler) => this.Callbacks.AutoLiquidateEvent += handler;
        public void 쒵(Action<ProductRmsListInfo> handler) => this.Callbacks.ProductRmsListEvent += handler;
        public void 쒵(Action<BidInfo, AskInfo> handler) => this.Callbacks.BestBidAskQuoteEvent += handler;
        // The second registration: the other callback that carries the same type.
        public void 쓀(Action<AskInfo> handler) => this.Callbacks.AskQuoteEvent += handler;
        public void 쓀(Action<BidInfo> handler) => this.Callbacks.BidQuoteEvent += handler;
        public void 쓀(Action<OrderReplayInfo> handler) => this.Callbacks.OrderReplayEvent += handler;
    }
}
