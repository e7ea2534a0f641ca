// Stand-in for the trading platform's API: a request to place an order like a given (working or historical) one.
namespace TradingPlatform.BusinessLayer
{
    public partial class PlaceOrderRequestParameters
    {
        public PlaceOrderRequestParameters(IOrder order)
        {
            this.Symbol = order.Symbol;
            this.Account = order.Account;
            this.Side = order.Side;
            this.OrderTypeId = order.OrderTypeId;
            this.Price = order.Price;
            this.TriggerPrice = order.TriggerPrice;
            this.Quantity = order.TotalQuantity;
            this.TimeInForce = order.TimeInForce;
        }
    }
}
