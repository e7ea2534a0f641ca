// Stand-in for the trading platform's API: the price at which an order executes: the trigger of a stop, the limit price
// of a limit order (none for a market order), read from an order or written into a request.
namespace TradingPlatform.BusinessLayer
{
    public static partial class OrderExecutionPriceExtensions
    {
        public static double GetExecutionPrice(this IOrder order) => order.OrderType?.Behavior switch
        {
            OrderTypeBehavior.Limit => order.Price,
            OrderTypeBehavior.Stop or OrderTypeBehavior.StopLimit or OrderTypeBehavior.TrailingStop => order.TriggerPrice,
            _ => double.NaN,
        };

        public static void SetExecutionPrice(this OrderRequestParameters parameters, double price)
        {
            if (parameters.OrderType?.Behavior is OrderTypeBehavior.Limit)
                parameters.Price = price;
            else
                parameters.TriggerPrice = price;
        }
    }
}
