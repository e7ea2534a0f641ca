// Stand-in for the trading platform's API: a request to cancel a working order.

namespace TradingPlatform.BusinessLayer
{
    public partial class CancelOrderRequestParameters : TradingRequestParameters
    {
        public IOrder Order { get; set; }
        public string OrderId { get => this.Order?.Id ?? this.orderId; set => this.orderId = value; }

        private string orderId;
    }
}
