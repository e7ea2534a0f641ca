// Stand-in for the trading platform's API: an order type that a connection allows, and the ids of the platform's order types.

namespace TradingPlatform.BusinessLayer
{
    public abstract partial class OrderType
    {
        public const string Market = "Market";
        public const string Limit = "Limit";
        public const string Stop = "Stop";
        public const string StopLimit = "Stop Limit";
        public const string TrailingStop = "Trailing Stop";
        public const string MarketIfTouched = "Market If Touched";
        public const string LimitIfTouched = "Limit If Touched";

        protected OrderType(string id, OrderTypeBehavior behavior, params TimeInForce[] allowedTimeInForce)
        {
            this.Id = id;
            this.Behavior = behavior;
            this.AllowedTimeInForce = allowedTimeInForce;
        }

        public string Id { get; }
        public string Name => this.Id;
        public OrderTypeBehavior Behavior { get; }
        public TimeInForce[] AllowedTimeInForce { get; }
        public OrderTypeUsage Usage { get; set; } = OrderTypeUsage.All;

        /// <summary>The price at which an order of this type is expected to fill.</summary>
        public virtual double GetFillPrice(OrderRequestParameters parameters) => this.Behavior switch
        {
            OrderTypeBehavior.Market => parameters.Side == Side.Buy ? parameters.Symbol.Ask : parameters.Symbol.Bid,
            OrderTypeBehavior.Limit or OrderTypeBehavior.StopLimit => parameters.Price,
            _ => parameters.TriggerPrice,
        };
    }
}
