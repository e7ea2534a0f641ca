// Stand-in for the trading platform's API: the names of an order's settings, which of them holds the price that the user sets from the
// bid or ask (the limit price, else the trigger price; none for a market order), and the default prices that an order
// type fills into the price settings still unset: the near side of the book for a limit price, the far side for a
// trigger price.
namespace TradingPlatform.BusinessLayer
{
    public abstract partial class OrderType
    {
        public const string SideSettingName = "Side";
        public const string QuantitySettingName = "Quantity";
        public const string PriceSettingName = "Price";
        public const string TriggerPriceSettingName = "TriggerPrice";
        public const string TrailOffsetSettingName = "TrailOffset";
        public const string TimeInForceSettingName = "TimeInForce";

        public string PriceItemId => this.Behavior switch
        {
            OrderTypeBehavior.Limit or OrderTypeBehavior.StopLimit => PriceSettingName,
            OrderTypeBehavior.Stop => TriggerPriceSettingName,
            _ => null,
        };

        public void SetDefaultPrices(SettingItem[] settings, OrderRequestParameters parameters)
        {
            var symbol = parameters?.Symbol;
            if (symbol == null)
                return;
            bool buy = parameters.Side == Side.Buy;
            SetIfUnset(settings.GetItemByName(PriceSettingName), buy ? symbol.Bid : symbol.Ask);
            SetIfUnset(settings.GetItemByName(TriggerPriceSettingName), buy ? symbol.Ask : symbol.Bid);
        }

        private static void SetIfUnset(SettingItem item, double price)
        {
            if (item != null && !double.IsNaN(price) && (item.Value is not double value || double.IsNaN(value) || value == 0))
                item.Value = price;
        }
    }
}
