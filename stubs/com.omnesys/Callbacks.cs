// Stand-in for the broker's R|API: the callback bases that the client overrides; a callback it doesn't override is ignored.
namespace com.omnesys.rapi
{
    public abstract class AdmCallbacks
    {
        public virtual void Alert(AlertInfo oInfo) { }
    }

    public abstract class RCallbacks
    {
        public virtual void Alert(AlertInfo oInfo) { }
        public virtual void UserProfile(UserProfileInfo oInfo) { }
        public virtual void ExchangeList(ExchangeListInfo oInfo) { }
        public virtual void InstrumentSearch(InstrumentSearchInfo oInfo) { }
        public virtual void RefData(RefDataInfo oInfo) { }
        public virtual void OptionList(OptionListInfo oInfo) { }
        public virtual void InstrumentByUnderlying(InstrumentByUnderlyingInfo oInfo) { }
        public virtual void BinaryContractList(BinaryContractListInfo oInfo) { }
        public virtual void BarReplay(BarReplayInfo oInfo) { }
        public virtual void Bar(BarInfo oInfo) { }
        public virtual void TradePrint(TradeInfo oInfo) { }
        public virtual void TradeReplay(TradeReplayInfo oInfo) { }
        public virtual void BestBidAskQuote(BidInfo oBid, AskInfo oAsk) { }
        public virtual void BestAskQuote(AskInfo oInfo) { }
        public virtual void BestBidQuote(BidInfo oInfo) { }
        public virtual void AskQuote(AskInfo oInfo) { }
        public virtual void BidQuote(BidInfo oInfo) { }
        public virtual void OpenPrice(OpenPriceInfo oInfo) { }
        public virtual void HighPrice(HighPriceInfo oInfo) { }
        public virtual void LowPrice(LowPriceInfo oInfo) { }
        public virtual void ClosePrice(ClosePriceInfo oInfo) { }
        public virtual void SettlementPrice(SettlementPriceInfo oInfo) { }
        public virtual void OpenInterest(OpenInterestInfo oInfo) { }
        public virtual void TradeVolume(TradeVolumeInfo oInfo) { }
        public virtual void LimitOrderBook(OrderBookInfo oInfo) { }
        public virtual void Dbo(DboInfo dboInfo) { }
        public virtual void DboBookRebuild(DboBookRebuildInfo dboBookRebuildInfo) { }
        public virtual void AccountList(AccountListInfo oInfo) { }
        public virtual void AccountUpdate(AccountUpdateInfo oInfo) { }
        public virtual void TradeRouteList(TradeRouteListInfo oInfo) { }
        public virtual void OpenOrderReplay(OrderReplayInfo oInfo) { }
        public virtual void OrderReplay(OrderReplayInfo oInfo) { }
        public virtual void PnlUpdate(PnlInfo oInfo) { }
        public virtual void PnlReplay(PnlReplayInfo oInfo) { }
        public virtual void ExecutionReplay(ExecutionReplayInfo oInfo) { }
        public virtual void PriceIncrUpdate(PriceIncrInfo oInfo) { }
        public virtual void AutoLiquidate(AutoLiquidateInfo oInfo) { }
        public virtual void ProductRmsList(ProductRmsListInfo oInfo) { }
        public virtual void BustReport(OrderBustReport oReport) { }
        public virtual void CancelReport(OrderCancelReport oReport) { }
        public virtual void FailureReport(OrderFailureReport oReport) { }
        public virtual void FillReport(OrderFillReport oReport) { }
        public virtual void LineUpdate(LineInfo oInfo) { }
        public virtual void ModifyReport(OrderModifyReport oReport) { }
        public virtual void NotCancelledReport(OrderNotCancelledReport oReport) { }
        public virtual void NotModifiedReport(OrderNotModifiedReport oReport) { }
        public virtual void OtherReport(OrderReport oReport) { }
        public virtual void RejectReport(OrderRejectReport oReport) { }
        public virtual void SodUpdate(SodReport oReport) { }
        public virtual void StatusReport(OrderStatusReport oReport) { }
        public virtual void TradeCorrectReport(OrderTradeCorrectReport oReport) { }
        public virtual void TriggerPulledReport(OrderTriggerPulledReport oReport) { }
        public virtual void TriggerReport(OrderTriggerReport oReport) { }
        public virtual void BracketReplay(BracketReplayInfo oInfo) { }
        public virtual void BracketUpdate(BracketInfo oInfo) { }
    }
}
