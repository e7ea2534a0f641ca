// Stand-in for the trading platform's API: the texts that the platform asks the user to confirm before it places,
// modifies or cancels an order.
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.BusinessLayer
{
    public abstract partial class OrderType
    {
        public string GetConfirmMessage(OrderRequestParameters parameters, FormatSettings formatSettings) =>
            $"{parameters.Side} {parameters.Symbol?.FormatQuantity(parameters.Quantity, formatSettings?.DisplayQuantityInLots ?? false)} {parameters.Symbol?.Name} {this.Name} " +
            $"{parameters.Symbol?.FormatPrice(this.GetFillPrice(parameters))} ({GetSLTPComfirmMessage(parameters)})?";

        public string GetCancelConfirmMessage(CancelOrderRequestParameters parameters, FormatSettings formatSettings)
        {
            var order = parameters.Order;
            return $"Cancel {order?.Side} {order?.Symbol?.FormatQuantity(order.TotalQuantity, formatSettings?.DisplayQuantityInLots ?? false)} {order?.Symbol?.Name} {this.Name} #{order?.Id}?";
        }

    }
}
