using com.omnesys.rapi;

namespace GarmevioVendor
{
    /// <summary>
    /// The handlers under the names that Connect registers them by (쒵 on the first callback of a type, 쓀/쓢 on the
    /// second), each joined to the piece that handles that callback.
    /// </summary>
    public sealed partial class GarmevioVendor
    {
        private void 쒵(AlertInfo t) => this.handleAlert(t);
        private void 쒵(UserProfileInfo t) => this.handleUserProfile(t);
        private void 쒵(ExchangeListInfo t) => this.handleExchange(t);
        private void 쒵(InstrumentSearchInfo t) => this.handleSearch(t);
        private void 쓀(RefDataInfo t) => this.handleRefData(t);
        private void 쒵(OptionListInfo t) => this.handleOption(t);
        private void 쒵(InstrumentByUnderlyingInfo t) => this.handleInstrumentByUnderlying(t);
        private void 쒵(BinaryContractListInfo t) => this.handleBinaryContrat(t);
        private void 쓢(BarInfo t) => this.Handle(t);
        private void 쒵(BarReplayInfo t) => this.Handle(t);
        private void 쒵(TradeInfo t) => this.Handle(t);
        private void 쒵(TradeReplayInfo t) => this.Handle(t);
        private void 쒵(BidInfo bid, AskInfo ask) => this.Handle(bid, ask);
        private void 쒵(AskInfo t) => this.Handle(t);
        private void 쒵(BidInfo t) => this.Handle(t);
        private void 쒵(OpenPriceInfo t) => this.Handle(t);
        private void 쒵(HighPriceInfo t) => this.Handle(t);
        private void 쒵(LowPriceInfo t) => this.Handle(t);
        private void 쒵(ClosePriceInfo t) => this.Handle(t);
        private void 쒵(SettlementPriceInfo t) => this.Handle(t);
        private void 쒵(OpenInterestInfo t) => this.Handle(t);
        private void 쒵(TradeVolumeInfo t) => this.Handle(t);
        private void 쒵(OrderBookInfo t) => this.Handle(t);
        private void 쓢(AskInfo t) => this.HandleOrderBook(t);
        private void 쓢(BidInfo t) => this.HandleOrderBook(t);
        private void 쒵(DboInfo t) => this.Handle(t);
        private void 쒵(DboBookRebuildInfo t) => this.Handle(t);
        private void 쒵(AccountListInfo t) => this.Handle(t);
        private void 쒵(AccountUpdateInfo t) => this.Handle(t);
        private void 쒵(TradeRouteListInfo t) => this.Handle(t);
        private void 쒵(OrderReplayInfo t) => this.Handle(t);
        private void 쓢(OrderReplayInfo t) => this.OnOrderFillCallback(t);
        private void 쓢(LineInfo t) => this.Handle(t);
        private void 쒵(OrderFailureReport t) => this.Handle(t);
        private void 쓢(OrderFillReport t) => this.OrderFill(t);
        private void 쒵(OrderRejectReport t) => this.OrderReject(t);
        private void 쓢(PnlInfo t) => this.CMEPosition(t);
        private void 쒵(PnlReplayInfo t) => this.PortfolioPosition(t);
        private void 쒵(ExecutionReplayInfo t) => this.ExecutionReplay(t);
        private void 쒵(PriceIncrInfo t) => this.handlerPriceIncrhandle(t);
        private void 쒵(BracketReplayInfo t) => this.BracketReplay(t);
        private void 쒵(BracketInfo t) => this.Bracket(t);
        private void 쒵(AutoLiquidateInfo t) => this.AutoLiquidate(t);
        private void 쒵(ProductRmsListInfo t) => this.ProductRmsList(t);
    }
}
