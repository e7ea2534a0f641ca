// Stand-in for the trading platform's API: a request takes over another request's order parameters.
namespace TradingPlatform.BusinessLayer
{
    public abstract partial class OrderRequestParameters
    {
        public void UpdateFrom(OrderRequestParameters other)
        {
            this.Symbol = other.Symbol;
            this.Account = other.Account;
            this.SymbolId = other.SymbolId;
            this.AccountId = other.AccountId;
            this.Side = other.Side;
            this.Quantity = other.Quantity;
            this.OrderTypeId = other.OrderTypeId;
            this.Price = other.Price;
            this.TriggerPrice = other.TriggerPrice;
            this.TrailOffset = other.TrailOffset;
            this.TimeInForce = other.TimeInForce;
            this.Comment = other.Comment;
            this.StopLoss = other.StopLoss;
            this.TakeProfit = other.TakeProfit;
            this.AdditionalParameters = other.AdditionalParameters;
            this.TakeProfitItems = other.TakeProfitItems;
            this.StopLossItems = other.StopLossItems;
            this.CancellationToken = other.CancellationToken;
        }
    }
}
