/*
 * Each private method forwards one rapi callback object to a handler elsewhere in this partial
 * class, chosen by the parameter type through overload resolution. Most market-data, order-book
 * and account types go to an overload of Handle. Order reports, positions, executions, brackets
 * and reference data go to named methods. Nothing is stored or checked here. Each forwarder passes
 * its argument on as received and returns nothing, so any ordering or filtering of callbacks
 * happens in the target handlers.
 */
using com.omnesys.rapi;

namespace GarmevioVendor
{
    /// <summary>
    /// The handlers under the names that Connect registers them by (On; OnOrderBook and OnOrderReplayFills on the
    /// second callback that carries a type), each joined to the piece that handles that callback.
    /// </summary>
    public sealed partial class GarmevioVendor
    {
        /// <summary>
        /// The reference-data forwarders in this group each call a differently named handler
        /// instead of a shared overload, so the target of each type can be read straight from the
        /// call.
        /// </summary>
        private void On(AlertInfo t) => this.handleAlert(t);
        private void On(UserProfileInfo t) => this.handleUserProfile(t);
        private void On(ExchangeListInfo t) => this.handleExchange(t);
        private void On(InstrumentSearchInfo t) => this.handleSearch(t);
        private void On(RefDataInfo t) => this.handleRefData(t);
        private void On(OptionListInfo t) => this.handleOption(t);
        private void On(InstrumentByUnderlyingInfo t) => this.handleInstrumentByUnderlying(t);
        private void On(BinaryContractListInfo t) => this.handleBinaryContrat(t);
        /// <summary>
        /// From here on, many types share the name Handle, so the compiler picks the target
        /// overload by the static type of t. A new rapi type needs a matching Handle overload, or a
        /// different target.
        /// </summary>
        private void On(BarInfo t) => this.Handle(t);
        private void On(BarReplayInfo t) => this.Handle(t);
        private void On(TradeInfo t) => this.Handle(t);
        private void On(TradeReplayInfo t) => this.Handle(t);
        /// <summary>
        /// This is the only two-argument forwarder. A bid and an ask delivered together reach the
        /// two-argument Handle, while the single-side overloads below send each side on its own.
        /// </summary>
        private void On(BidInfo bid, AskInfo ask) => this.Handle(bid, ask);
        private void On(AskInfo t) => this.Handle(t);
        private void On(BidInfo t) => this.Handle(t);
        private void On(OpenPriceInfo t) => this.Handle(t);
        private void On(HighPriceInfo t) => this.Handle(t);
        private void On(LowPriceInfo t) => this.Handle(t);
        private void On(ClosePriceInfo t) => this.Handle(t);
        private void On(SettlementPriceInfo t) => this.Handle(t);
        private void On(OpenInterestInfo t) => this.Handle(t);
        private void On(TradeVolumeInfo t) => this.Handle(t);
        private void On(OrderBookInfo t) => this.Handle(t);
        /// <summary>
        /// This takes the same AskInfo as the On overload above, but its different name keeps it a
        /// separate method, so these asks reach HandleOrderBook instead of Handle. The same pattern
        /// holds for BidInfo on the next line.
        /// </summary>
        private void OnOrderBook(AskInfo t) => this.HandleOrderBook(t);
        private void OnOrderBook(BidInfo t) => this.HandleOrderBook(t);
        private void On(DboInfo t) => this.Handle(t);
        private void On(DboBookRebuildInfo t) => this.Handle(t);
        private void On(AccountListInfo t) => this.Handle(t);
        private void On(AccountUpdateInfo t) => this.Handle(t);
        private void On(TradeRouteListInfo t) => this.Handle(t);
        private void On(OrderReplayInfo t) => this.Handle(t);
        /// <summary>
        /// This shares OrderReplayInfo with the On overload above, but its separate name sends the
        /// replay to OnOrderFillCallback instead of Handle.
        /// </summary>
        private void OnOrderReplayFills(OrderReplayInfo t) => this.OnOrderFillCallback(t);
        private void On(LineInfo t) => this.Handle(t);
        private void On(OrderFailureReport t) => this.Handle(t);
        /// <summary>
        /// From here down, each report type goes to its own named method rather than a Handle
        /// overload. Renaming one of those targets means changing its forwarder here too.
        /// </summary>
        private void On(OrderFillReport t) => this.OrderFill(t);
        private void On(OrderRejectReport t) => this.OrderReject(t);
        /// <summary>
        /// PnlInfo and PnlReplayInfo go to two different handlers, so live and replayed position
        /// data are processed apart.
        /// </summary>
        private void On(PnlInfo t) => this.CMEPosition(t);
        private void On(PnlReplayInfo t) => this.PortfolioPosition(t);
        private void On(ExecutionReplayInfo t) => this.ExecutionReplay(t);
        private void On(PriceIncrInfo t) => this.handlerPriceIncrhandle(t);
        private void On(BracketReplayInfo t) => this.BracketReplay(t);
        private void On(BracketInfo t) => this.Bracket(t);
        private void On(AutoLiquidateInfo t) => this.AutoLiquidate(t);
        private void On(ProductRmsListInfo t) => this.ProductRmsList(t);
    }
}
