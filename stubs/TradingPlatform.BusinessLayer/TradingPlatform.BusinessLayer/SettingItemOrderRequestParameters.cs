// Stand-in for the trading platform's API: a setting that keeps an order's parameters (a copy of them, as a new order).
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemOrderRequestParameters : SettingItem
    {
        public SettingItemOrderRequestParameters(string name, OrderRequestParameters value, int sortIndex = 0)
            : base(name, value == null ? null : new PlaceOrderRequestParameters(value)) => this.SortIndex = sortIndex;
    }
}
