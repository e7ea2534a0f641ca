// Stand-in for the trading platform's API: the kind of an order type, from its id.
namespace TradingPlatform.BusinessLayer
{
    public abstract partial class OrderType
    {
        public OrderTypeType Type => this.Id switch
        {
            Market => OrderTypeType.Market,
            Limit => OrderTypeType.Limit,
            Stop => OrderTypeType.Stop,
            StopLimit => OrderTypeType.StopLimit,
            TrailingStop => OrderTypeType.TrailingStop,
            _ => OrderTypeType.Other,
        };
    }
}
