// Stand-in for the trading platform's API: the text that asks the user to confirm an order request.
namespace TradingPlatform.BusinessLayer
{
    public abstract partial class OrderType
    {
        public string GetConfirmMessage(OrderRequestParameters parameters, Utils.FormatSettings formatSettings)
        {
            var symbol = parameters.Symbol;
            string quantity = symbol?.FormatQuantity(parameters.Quantity, formatSettings?.DisplayQuantityInLots ?? false) ?? parameters.Quantity.ToString();
            string price = this.Behavior is OrderTypeBehavior.Limit or OrderTypeBehavior.StopLimit ? " @ " + symbol?.FormatPrice(parameters.Price) : string.Empty;
            return $"{parameters.Side} {quantity} {symbol?.Name} {this.Name}{price} on {parameters.Account?.Name}?";
        }
    }
}
