#pragma warning disable 1591

namespace GarmevioVendor
{
    /// <summary>
    /// Sealed, so these overrides are the final dispatch points. To react to a callback, subscribe
    /// to its event rather than deriving from this class.
    /// </summary>
    internal sealed class GarmevioCallbacks : com.omnesys.rapi.RCallbacks
    {
        /// <summary>
        /// Each field-like event is null until a handler is attached. The overrides check for that,
        /// so a callback with no subscriber is dropped silently instead of throwing.
        /// </summary>
        public event System.Action<com.omnesys.rapi.AlertInfo> AlertEvent;
        public event System.Action<com.omnesys.rapi.UserProfileInfo> UserProfileEvent;
        public event System.Action<com.omnesys.rapi.ExchangeListInfo> ExchangeListEvent;
        public event System.Action<com.omnesys.rapi.InstrumentSearchInfo> InstrumentSearchEvent;
        public event System.Action<com.omnesys.rapi.RefDataInfo> RefDataEvent;
        public event System.Action<com.omnesys.rapi.OptionListInfo> OptionListEvent;
        public event System.Action<com.omnesys.rapi.InstrumentByUnderlyingInfo> InstrumentByUnderlyingEvent;
        public event System.Action<com.omnesys.rapi.BinaryContractListInfo> BinaryContractListEvent;
        public event System.Action<com.omnesys.rapi.BarReplayInfo> BarReplayEvent;
        public event System.Action<com.omnesys.rapi.BarInfo> BarEvent;
        public event System.Action<com.omnesys.rapi.TradeInfo> TradePrintEvent;
        public event System.Action<com.omnesys.rapi.TradeReplayInfo> TradeReplayEvent;
        /// <summary>
        /// This is the only event with two arguments. The bid and the ask arrive in one call and
        /// are passed on as a pair, so a handler gets both sides of the same update without pairing
        /// separate bid and ask events itself.
        /// </summary>
        public event System.Action<com.omnesys.rapi.BidInfo, com.omnesys.rapi.AskInfo> BestBidAskQuoteEvent;
        /// <summary>
        /// These share their payload types with AskQuoteEvent and BidQuoteEvent below. Only the
        /// choice of event tells a handler whether the best-quote callback or the plain quote
        /// callback was called.
        /// </summary>
        public event System.Action<com.omnesys.rapi.AskInfo> BestAskQuoteEvent;
        public event System.Action<com.omnesys.rapi.BidInfo> BestBidQuoteEvent;
        public event System.Action<com.omnesys.rapi.OpenPriceInfo> OpenPriceEvent;
        public event System.Action<com.omnesys.rapi.HighPriceInfo> HighPriceEvent;
        public event System.Action<com.omnesys.rapi.LowPriceInfo> LowPriceEvent;
        public event System.Action<com.omnesys.rapi.ClosePriceInfo> ClosePriceEvent;
        public event System.Action<com.omnesys.rapi.SettlementPriceInfo> SettlementPriceEvent;
        public event System.Action<com.omnesys.rapi.OpenInterestInfo> OpenInterestEvent;
        public event System.Action<com.omnesys.rapi.TradeVolumeInfo> TradeVolumeEvent;
        /// <summary>
        /// The event is named after the callback, LimitOrderBook, while its payload type is
        /// OrderBookInfo, so search for it by event name rather than by type.
        /// </summary>
        public event System.Action<com.omnesys.rapi.OrderBookInfo> LimitOrderBookEvent;
        public event System.Action<com.omnesys.rapi.AskInfo> AskQuoteEvent;
        public event System.Action<com.omnesys.rapi.BidInfo> BidQuoteEvent;
        public event System.Action<com.omnesys.rapi.DboInfo> DboEvent;
        public event System.Action<com.omnesys.rapi.DboBookRebuildInfo> DboBookRebuildEvent;
        public event System.Action<com.omnesys.rapi.AccountListInfo> AccountListEvent;
        public event System.Action<com.omnesys.rapi.AccountUpdateInfo> AccountUpdateEvent;
        public event System.Action<com.omnesys.rapi.TradeRouteListInfo> TradeRouteListEvent;
        /// <summary>
        /// OpenOrderReplayEvent and OrderReplayEvent carry the same OrderReplayInfo type. A single
        /// handler attached to both cannot tell from the argument which callback fired, so attach
        /// separate handlers where that matters.
        /// </summary>
        public event System.Action<com.omnesys.rapi.OrderReplayInfo> OpenOrderReplayEvent;
        public event System.Action<com.omnesys.rapi.OrderReplayInfo> OrderReplayEvent;
        public event System.Action<com.omnesys.rapi.PnlInfo> PnlUpdateEvent;
        public event System.Action<com.omnesys.rapi.PnlReplayInfo> PnlReplayEvent;
        public event System.Action<com.omnesys.rapi.ExecutionReplayInfo> ExecutionReplayEvent;
        public event System.Action<com.omnesys.rapi.PriceIncrInfo> PriceIncrUpdateEvent;
        public event System.Action<com.omnesys.rapi.AutoLiquidateInfo> AutoLiquidateEvent;
        public event System.Action<com.omnesys.rapi.ProductRmsListInfo> ProductRmsListEvent;
        public event System.Action<com.omnesys.rapi.OrderBustReport> BustReportEvent;
        public event System.Action<com.omnesys.rapi.OrderCancelReport> CancelReportEvent;
        public event System.Action<com.omnesys.rapi.OrderFailureReport> FailureReportEvent;
        public event System.Action<com.omnesys.rapi.OrderFillReport> FillReportEvent;
        public event System.Action<com.omnesys.rapi.LineInfo> LineUpdateEvent;
        public event System.Action<com.omnesys.rapi.OrderModifyReport> ModifyReportEvent;
        public event System.Action<com.omnesys.rapi.OrderNotCancelledReport> NotCancelledReportEvent;
        public event System.Action<com.omnesys.rapi.OrderNotModifiedReport> NotModifiedReportEvent;
        /// <summary>
        /// Typed with the base OrderReport rather than a specific report subclass. Handlers get
        /// whatever object the library passes to OtherReport.
        /// </summary>
        public event System.Action<com.omnesys.rapi.OrderReport> OtherReportEvent;
        public event System.Action<com.omnesys.rapi.OrderRejectReport> RejectReportEvent;
        public event System.Action<com.omnesys.rapi.SodReport> SodUpdateEvent;
        public event System.Action<com.omnesys.rapi.OrderStatusReport> StatusReportEvent;
        public event System.Action<com.omnesys.rapi.OrderTradeCorrectReport> TradeCorrectReportEvent;
        public event System.Action<com.omnesys.rapi.OrderTriggerPulledReport> TriggerPulledReportEvent;
        public event System.Action<com.omnesys.rapi.OrderTriggerReport> TriggerReportEvent;
        public event System.Action<com.omnesys.rapi.BracketReplayInfo> BracketReplayEvent;
        public event System.Action<com.omnesys.rapi.BracketInfo> BracketUpdateEvent;

        /// <summary>
        /// `?.Invoke` reads the delegate once, so a handler detached by another thread between the
        /// null check and the call cannot cause a NullReferenceException; at worst the removed
        /// handler still runs for this one call. The argument is passed on as received, including
        /// null. If a handler throws, the remaining handlers in the invocation list are skipped and
        /// the exception propagates back into the library's call of this override.
        /// </summary>
        public override void Alert(com.omnesys.rapi.AlertInfo oInfo) { AlertEvent?.Invoke(oInfo); }
        public override void UserProfile(com.omnesys.rapi.UserProfileInfo oInfo) { UserProfileEvent?.Invoke(oInfo); }
        public override void ExchangeList(com.omnesys.rapi.ExchangeListInfo oInfo) { ExchangeListEvent?.Invoke(oInfo); }
        public override void InstrumentSearch(com.omnesys.rapi.InstrumentSearchInfo oInfo) { InstrumentSearchEvent?.Invoke(oInfo); }
        public override void RefData(com.omnesys.rapi.RefDataInfo oInfo) { RefDataEvent?.Invoke(oInfo); }
        public override void OptionList(com.omnesys.rapi.OptionListInfo oInfo) { OptionListEvent?.Invoke(oInfo); }
        public override void InstrumentByUnderlying(com.omnesys.rapi.InstrumentByUnderlyingInfo oInfo) { InstrumentByUnderlyingEvent?.Invoke(oInfo); }
        public override void BinaryContractList(com.omnesys.rapi.BinaryContractListInfo oInfo) { BinaryContractListEvent?.Invoke(oInfo); }
        public override void BarReplay(com.omnesys.rapi.BarReplayInfo oInfo) { BarReplayEvent?.Invoke(oInfo); }
        public override void Bar(com.omnesys.rapi.BarInfo oInfo) { BarEvent?.Invoke(oInfo); }
        public override void TradePrint(com.omnesys.rapi.TradeInfo oInfo) { TradePrintEvent?.Invoke(oInfo); }
        public override void TradeReplay(com.omnesys.rapi.TradeReplayInfo oInfo) { TradeReplayEvent?.Invoke(oInfo); }
        /// <summary>
        /// Both objects are forwarded in one invocation. Handlers see them in the same call, with
        /// no null check on either side here.
        /// </summary>
        public override void BestBidAskQuote(com.omnesys.rapi.BidInfo oBid, com.omnesys.rapi.AskInfo oAsk) { BestBidAskQuoteEvent?.Invoke(oBid, oAsk); }
        public override void BestAskQuote(com.omnesys.rapi.AskInfo oInfo) { BestAskQuoteEvent?.Invoke(oInfo); }
        public override void BestBidQuote(com.omnesys.rapi.BidInfo oInfo) { BestBidQuoteEvent?.Invoke(oInfo); }
        public override void OpenPrice(com.omnesys.rapi.OpenPriceInfo oInfo) { OpenPriceEvent?.Invoke(oInfo); }
        public override void HighPrice(com.omnesys.rapi.HighPriceInfo oInfo) { HighPriceEvent?.Invoke(oInfo); }
        public override void LowPrice(com.omnesys.rapi.LowPriceInfo oInfo) { LowPriceEvent?.Invoke(oInfo); }
        public override void ClosePrice(com.omnesys.rapi.ClosePriceInfo oInfo) { ClosePriceEvent?.Invoke(oInfo); }
        public override void SettlementPrice(com.omnesys.rapi.SettlementPriceInfo oInfo) { SettlementPriceEvent?.Invoke(oInfo); }
        public override void OpenInterest(com.omnesys.rapi.OpenInterestInfo oInfo) { OpenInterestEvent?.Invoke(oInfo); }
        public override void TradeVolume(com.omnesys.rapi.TradeVolumeInfo oInfo) { TradeVolumeEvent?.Invoke(oInfo); }
        /// <summary>
        /// Payloads with the same type as other callbacks, such as AskInfo and BidInfo here and in
        /// the best-quote overrides, reach different events. This is because the mapping follows
        /// the overridden method, not the argument type.
        /// </summary>
        public override void LimitOrderBook(com.omnesys.rapi.OrderBookInfo oInfo) { LimitOrderBookEvent?.Invoke(oInfo); }
        public override void AskQuote(com.omnesys.rapi.AskInfo oInfo) { AskQuoteEvent?.Invoke(oInfo); }
        public override void BidQuote(com.omnesys.rapi.BidInfo oInfo) { BidQuoteEvent?.Invoke(oInfo); }
        /// <summary>
        /// The parameter names differ from the other overrides, but the behaviour is the same: the
        /// payload goes straight to its event.
        /// </summary>
        public override void Dbo(com.omnesys.rapi.DboInfo dboInfo) { DboEvent?.Invoke(dboInfo); }
        public override void DboBookRebuild(com.omnesys.rapi.DboBookRebuildInfo dboBookRebuildInfo) { DboBookRebuildEvent?.Invoke(dboBookRebuildInfo); }
        public override void AccountList(com.omnesys.rapi.AccountListInfo oInfo) { AccountListEvent?.Invoke(oInfo); }
        public override void AccountUpdate(com.omnesys.rapi.AccountUpdateInfo oInfo) { AccountUpdateEvent?.Invoke(oInfo); }
        public override void TradeRouteList(com.omnesys.rapi.TradeRouteListInfo oInfo) { TradeRouteListEvent?.Invoke(oInfo); }
        /// <summary>
        /// Two overrides with the same argument type feed two separate events. Keep the mapping one
        /// to one, because pointing both at one event would merge the two callbacks' deliveries for
        /// every subscriber.
        /// </summary>
        public override void OpenOrderReplay(com.omnesys.rapi.OrderReplayInfo oInfo) { OpenOrderReplayEvent?.Invoke(oInfo); }
        public override void OrderReplay(com.omnesys.rapi.OrderReplayInfo oInfo) { OrderReplayEvent?.Invoke(oInfo); }
        public override void PnlUpdate(com.omnesys.rapi.PnlInfo oInfo) { PnlUpdateEvent?.Invoke(oInfo); }
        public override void PnlReplay(com.omnesys.rapi.PnlReplayInfo oInfo) { PnlReplayEvent?.Invoke(oInfo); }
        public override void ExecutionReplay(com.omnesys.rapi.ExecutionReplayInfo oInfo) { ExecutionReplayEvent?.Invoke(oInfo); }
        public override void PriceIncrUpdate(com.omnesys.rapi.PriceIncrInfo oInfo) { PriceIncrUpdateEvent?.Invoke(oInfo); }
        public override void AutoLiquidate(com.omnesys.rapi.AutoLiquidateInfo oInfo) { AutoLiquidateEvent?.Invoke(oInfo); }
        public override void ProductRmsList(com.omnesys.rapi.ProductRmsListInfo oInfo) { ProductRmsListEvent?.Invoke(oInfo); }
        /// <summary>
        /// Each typed order report is forwarded to its own event, so a fill subscriber sees only
        /// FillReport calls, a cancel subscriber only CancelReport calls, and so on. Nothing here
        /// merges reports into one stream or orders them against each other beyond the order the
        /// library calls in.
        /// </summary>
        public override void BustReport(com.omnesys.rapi.OrderBustReport oReport) { BustReportEvent?.Invoke(oReport); }
        public override void CancelReport(com.omnesys.rapi.OrderCancelReport oReport) { CancelReportEvent?.Invoke(oReport); }
        public override void FailureReport(com.omnesys.rapi.OrderFailureReport oReport) { FailureReportEvent?.Invoke(oReport); }
        public override void FillReport(com.omnesys.rapi.OrderFillReport oReport) { FillReportEvent?.Invoke(oReport); }
        public override void LineUpdate(com.omnesys.rapi.LineInfo oInfo) { LineUpdateEvent?.Invoke(oInfo); }
        public override void ModifyReport(com.omnesys.rapi.OrderModifyReport oReport) { ModifyReportEvent?.Invoke(oReport); }
        public override void NotCancelledReport(com.omnesys.rapi.OrderNotCancelledReport oReport) { NotCancelledReportEvent?.Invoke(oReport); }
        public override void NotModifiedReport(com.omnesys.rapi.OrderNotModifiedReport oReport) { NotModifiedReportEvent?.Invoke(oReport); }
        /// <summary>
        /// Only the base OrderReport type is known here. A handler that needs the fields of a
        /// particular report kind must test the runtime type itself.
        /// </summary>
        public override void OtherReport(com.omnesys.rapi.OrderReport oReport) { OtherReportEvent?.Invoke(oReport); }
        public override void RejectReport(com.omnesys.rapi.OrderRejectReport oReport) { RejectReportEvent?.Invoke(oReport); }
        /// <summary>
        /// Unlike the neighbouring report callbacks, this one takes a SodReport rather than an
        /// Order-prefixed report type. It still forwards unchanged like the rest.
        /// </summary>
        public override void SodUpdate(com.omnesys.rapi.SodReport oReport) { SodUpdateEvent?.Invoke(oReport); }
        public override void StatusReport(com.omnesys.rapi.OrderStatusReport oReport) { StatusReportEvent?.Invoke(oReport); }
        public override void TradeCorrectReport(com.omnesys.rapi.OrderTradeCorrectReport oReport) { TradeCorrectReportEvent?.Invoke(oReport); }
        public override void TriggerPulledReport(com.omnesys.rapi.OrderTriggerPulledReport oReport) { TriggerPulledReportEvent?.Invoke(oReport); }
        public override void TriggerReport(com.omnesys.rapi.OrderTriggerReport oReport) { TriggerReportEvent?.Invoke(oReport); }
        /// <summary>
        /// The bracket callbacks finish the mapping. Each event declared above has exactly one
        /// override feeding it. Subscribers only see a new library callback once it has both a new
        /// event and an override here that invokes it.
        /// </summary>
        public override void BracketReplay(com.omnesys.rapi.BracketReplayInfo oInfo) { BracketReplayEvent?.Invoke(oInfo); }
        public override void BracketUpdate(com.omnesys.rapi.BracketInfo oInfo) { BracketUpdateEvent?.Invoke(oInfo); }
    }
}
