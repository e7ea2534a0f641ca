// Stand-in for the trading platform's API: the order placing strategy that an order entry model places its order with,
// and that strategy's settings.
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Modules.PlaceOrderStrategies;

namespace TradingPlatform.PresentationLayer.Plugins.OrderEntry
{
    public partial class OrderEntryPlacingStrategyParameters
    {
        public OrderPlacingStrategyInfo PlacingStrategyInfo { get; set; }

        public IList<SettingItem> PlacingStrategySettings { get; set; }
    }
}
