// Stand-in for the trading platform's API: a request to modify a working order.

namespace TradingPlatform.BusinessLayer
{
    public partial class ModifyOrderRequestParameters : OrderRequestParameters
    {
        public ModifyOrderRequestParameters() { }

        public ModifyOrderRequestParameters(IOrder order)
        {
            this.OrderId = order.Id;
            this.Symbol = order.Symbol;
            this.Account = order.Account;
            this.Side = order.Side;
            this.Quantity = order.TotalQuantity;
            this.OrderTypeId = order.OrderTypeId;
            this.Price = order.Price;
            this.TriggerPrice = order.TriggerPrice;
            this.TimeInForce = order.TimeInForce;
        }

        public string OrderId { get; set; }
    }
}
