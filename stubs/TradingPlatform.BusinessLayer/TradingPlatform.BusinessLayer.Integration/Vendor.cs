// Stand-in for the trading platform's API: the base of a connection's vendor; its connection receives what it pushes.
using System;
using System.Collections.Generic;
using System.Threading;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.BusinessLayer.Integration
{
    /// <summary>
    /// A connection's vendor: the platform asks it for data and trading operations and receives what it pushes.
    /// The default answers are empty: a vendor overrides what its server offers.
    /// </summary>
    public abstract partial class Vendor
    {
        /// <summary>Where PushMessage hands messages (set by the connection that runs this vendor).</summary>
        internal Action<Message> MessageHandler { get; set; }

        public static ConnectionInfo CreateDefaultConnectionInfo(string name, string vendorName, string iconPath, string technicalName, bool allowCreateCustomConnections, ConnectionState state)
            => new ConnectionInfo { Name = name, VendorName = vendorName, IconPath = iconPath, TechnicalName = technicalName, AllowCreateCustomConnections = allowCreateCustomConnections, State = state };

        protected void PushMessage(Message message) => this.MessageHandler?.Invoke(message);

        public virtual ConnectionResult Connect(ConnectRequestParameters connectRequestParameters) => ConnectionResult.CreateSuccess(string.Empty, null);
        public virtual void OnConnected(CancellationToken token) { }
        public virtual void Disconnect() { }
        public virtual PingResult Ping() => new PingResult { State = PingEnum.Connected };
        public virtual IList<MessageRule> GetRules(CancellationToken token) => new List<MessageRule>();

        public virtual IList<MessageAccount> GetAccounts(CancellationToken token) => new List<MessageAccount>();
        public virtual bool AllowNonFixedList => false;
        public virtual MessageSymbolTypes GetSymbolTypes(CancellationToken token) => new MessageSymbolTypes { SymbolTypes = new SymbolType[0] };
        public virtual IList<MessageAsset> GetAssets(CancellationToken token) => new List<MessageAsset>();
        public virtual IList<MessageExchange> GetExchanges(CancellationToken token) => new List<MessageExchange>();
        public virtual IList<MessageSymbol> GetSymbols(CancellationToken token) => new List<MessageSymbol>();
        public virtual IList<MessageSymbolInfo> SearchSymbols(SearchSymbolsRequestParameters requestParameters) => new List<MessageSymbolInfo>();
        public virtual MessageSymbol GetNonFixedSymbol(GetSymbolRequestParameters requestParameters) => null;
        public virtual IList<MessageSymbolInfo> GetFutureContracts(GetFutureContractsRequestParameters requestParameters) => new List<MessageSymbolInfo>();
        public virtual void SubscribeSymbol(SubscribeQuotesParameters parameters) { }
        public virtual void UnSubscribeSymbol(SubscribeQuotesParameters parameters) { }

        public virtual HistoryMetadata GetHistoryMetadata(CancellationToken cancelationToken) => new HistoryMetadata();
        public virtual IList<IHistoryItem> LoadHistory(HistoryRequestParameters requestParameters) => new List<IHistoryItem>();

        public virtual IList<OrderType> GetAllowedOrderTypes(CancellationToken token) => new List<OrderType>();
        public virtual IList<MessageOpenPosition> GetPositions(CancellationToken token) => new List<MessageOpenPosition>();
        public virtual IList<MessageOpenOrder> GetPendingOrders(CancellationToken token) => new List<MessageOpenOrder>();
        public virtual TradingOperationResult PlaceOrder(PlaceOrderRequestParameters parameters) => TradingOperationResult.CreateError(parameters.RequestId, "Trading is not supported");
        public virtual TradingOperationResult ModifyOrder(ModifyOrderRequestParameters parameters) => TradingOperationResult.CreateError(parameters.RequestId, "Trading is not supported");
        public virtual TradingOperationResult CancelOrder(CancelOrderRequestParameters parameters) => TradingOperationResult.CreateError(parameters.RequestId, "Trading is not supported");
        public virtual TradingOperationResult ClosePosition(ClosePositionRequestParameters parameters) => TradingOperationResult.CreateError(parameters.RequestId, "Trading is not supported");

        /// <summary>Gross PnL from the symbol's current quote, in the symbol's tick cost.</summary>
        public virtual PnL CalculatePnL(PnLRequestParameters parameters)
        {
            var symbol = parameters.Symbol;
            double price = parameters.Side == Side.Buy ? symbol.Bid : symbol.Ask;
            double sign = parameters.Side == Side.Buy ? 1 : -1;
            double value = (price - parameters.OpenPrice) * sign * parameters.Quantity * symbol.TickCost / symbol.TickSize;
            return new PnL { GrossPnL = new PnLItem { AssetID = symbol.QuotingCurrencyAssetID, Value = value } };
        }

        public virtual IList<MessageOrderHistory> GetOrdersHistory(OrdersHistoryRequestParameters parameters) => new List<MessageOrderHistory>();
        public virtual TradesHistoryMetadata GetTradesMetadata() => new TradesHistoryMetadata();
        public virtual IList<MessageTrade> GetTrades(TradesHistoryRequestParameters parameters) => new List<MessageTrade>();
        public virtual IList<MessageReportType> GetReportsMetaData(CancellationToken token) => new List<MessageReportType>();
        public virtual Report GenerateReport(ReportRequestParameters reportRequestParameters) => null;
    }
}
