/*
 * Collects every handler the vendor needs onto one callbacks object, one method per event, with
 * the event chosen by the handler's parameter type. Registrations only add to multicast events and
 * nothing here removes them. A handler registered twice therefore runs twice, and it stays
 * attached for as long as the callbacks object lives. Where two events carry the same type,
 * Register takes one event and RegisterSecond the other.
 */
using System;
using com.omnesys.rapi;

namespace GarmevioVendor
{
    // Registers the vendor's handlers on the R|API callbacks that the engine logs in with (GarmevioCallbacks).
    internal sealed class GarmevioCallbacksRegistrar
    {
        /// <summary>
        /// The callbacks object is created with the registrar and never replaced, so every
        /// registration lands on the same object. A handler added after events begin receives only
        /// later events.
        /// </summary>
        public GarmevioCallbacks Callbacks { get; } = new GarmevioCallbacks();

        /// <summary>
        /// The overload is chosen at compile time from the handler's type. Pass a method group or a
        /// lambda with a typed parameter, because an untyped lambda can match several overloads and
        /// become ambiguous.
        /// </summary>
        public void Register(Action<AlertInfo> handler) => this.Callbacks.AlertEvent += handler;
        public void Register(Action<UserProfileInfo> handler) => this.Callbacks.UserProfileEvent += handler;
        public void Register(Action<ExchangeListInfo> handler) => this.Callbacks.ExchangeListEvent += handler;
        public void Register(Action<InstrumentSearchInfo> handler) => this.Callbacks.InstrumentSearchEvent += handler;
        public void Register(Action<RefDataInfo> handler) => this.Callbacks.RefDataEvent += handler;
        public void Register(Action<OptionListInfo> handler) => this.Callbacks.OptionListEvent += handler;
        public void Register(Action<InstrumentByUnderlyingInfo> handler) => this.Callbacks.InstrumentByUnderlyingEvent += handler;
        public void Register(Action<BinaryContractListInfo> handler) => this.Callbacks.BinaryContractListEvent += handler;
        /// <summary>
        /// BarEvent and BarReplayEvent take different info types, so each one needs its own
        /// handler.
        /// </summary>
        public void Register(Action<BarInfo> handler) => this.Callbacks.BarEvent += handler;
        public void Register(Action<BarReplayInfo> handler) => this.Callbacks.BarReplayEvent += handler;
        /// <summary>
        /// A TradeInfo handler attaches to TradePrintEvent.
        /// </summary>
        public void Register(Action<TradeInfo> handler) => this.Callbacks.TradePrintEvent += handler;
        public void Register(Action<TradeReplayInfo> handler) => this.Callbacks.TradeReplayEvent += handler;
        /// <summary>
        /// Register with an AskInfo or BidInfo handler attaches to the best-quote events.
        /// RegisterSecond with the same handler type attaches to AskQuoteEvent or BidQuoteEvent
        /// instead.
        /// </summary>
        public void Register(Action<AskInfo> handler) => this.Callbacks.BestAskQuoteEvent += handler;
        public void Register(Action<BidInfo> handler) => this.Callbacks.BestBidQuoteEvent += handler;
        public void Register(Action<OpenPriceInfo> handler) => this.Callbacks.OpenPriceEvent += handler;
        public void Register(Action<HighPriceInfo> handler) => this.Callbacks.HighPriceEvent += handler;
        public void Register(Action<LowPriceInfo> handler) => this.Callbacks.LowPriceEvent += handler;
        public void Register(Action<ClosePriceInfo> handler) => this.Callbacks.ClosePriceEvent += handler;
        public void Register(Action<SettlementPriceInfo> handler) => this.Callbacks.SettlementPriceEvent += handler;
        public void Register(Action<OpenInterestInfo> handler) => this.Callbacks.OpenInterestEvent += handler;
        public void Register(Action<TradeVolumeInfo> handler) => this.Callbacks.TradeVolumeEvent += handler;
        /// <summary>
        /// An OrderBookInfo handler attaches to LimitOrderBookEvent.
        /// </summary>
        public void Register(Action<OrderBookInfo> handler) => this.Callbacks.LimitOrderBookEvent += handler;
        public void Register(Action<DboInfo> handler) => this.Callbacks.DboEvent += handler;
        public void Register(Action<DboBookRebuildInfo> handler) => this.Callbacks.DboBookRebuildEvent += handler;
        public void Register(Action<AccountListInfo> handler) => this.Callbacks.AccountListEvent += handler;
        public void Register(Action<AccountUpdateInfo> handler) => this.Callbacks.AccountUpdateEvent += handler;
        public void Register(Action<TradeRouteListInfo> handler) => this.Callbacks.TradeRouteListEvent += handler;
        /// <summary>
        /// An OrderReplayInfo handler goes to OpenOrderReplayEvent here and to OrderReplayEvent
        /// through RegisterSecond.
        /// </summary>
        public void Register(Action<OrderReplayInfo> handler) => this.Callbacks.OpenOrderReplayEvent += handler;
        public void Register(Action<LineInfo> handler) => this.Callbacks.LineUpdateEvent += handler;
        public void Register(Action<OrderFailureReport> handler) => this.Callbacks.FailureReportEvent += handler;
        public void Register(Action<OrderFillReport> handler) => this.Callbacks.FillReportEvent += handler;
        public void Register(Action<OrderRejectReport> handler) => this.Callbacks.RejectReportEvent += handler;
        public void Register(Action<PnlInfo> handler) => this.Callbacks.PnlUpdateEvent += handler;
        public void Register(Action<PnlReplayInfo> handler) => this.Callbacks.PnlReplayEvent += handler;
        public void Register(Action<ExecutionReplayInfo> handler) => this.Callbacks.ExecutionReplayEvent += handler;
        public void Register(Action<PriceIncrInfo> handler) => this.Callbacks.PriceIncrUpdateEvent += handler;
        public void Register(Action<BracketReplayInfo> handler) => this.Callbacks.BracketReplayEvent += handler;
        public void Register(Action<BracketInfo> handler) => this.Callbacks.BracketUpdateEvent += handler;
        public void Register(Action<AutoLiquidateInfo> handler) => this.Callbacks.AutoLiquidateEvent += handler;
        public void Register(Action<ProductRmsListInfo> handler) => this.Callbacks.ProductRmsListEvent += handler;
        /// <summary>
        /// The two-parameter overload attaches to BestBidAskQuoteEvent, which passes bid and ask in
        /// one call. It is separate from the single-quote handlers above.
        /// </summary>
        public void Register(Action<BidInfo, AskInfo> handler) => this.Callbacks.BestBidAskQuoteEvent += handler;
        // The second registration: the other callback that carries the same type.
        public void RegisterSecond(Action<AskInfo> handler) => this.Callbacks.AskQuoteEvent += handler;
        public void RegisterSecond(Action<BidInfo> handler) => this.Callbacks.BidQuoteEvent += handler;
        /// <summary>
        /// Each RegisterSecond target shares its parameter type with a Register overload above, so
        /// it could not be one more Register overload.
        /// </summary>
        public void RegisterSecond(Action<OrderReplayInfo> handler) => this.Callbacks.OrderReplayEvent += handler;
    }
}
