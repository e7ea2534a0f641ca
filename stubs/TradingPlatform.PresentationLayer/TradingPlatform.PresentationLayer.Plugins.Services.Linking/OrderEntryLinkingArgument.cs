// Stand-in for the trading platform's API: what a panel hands linked order entries in the order-parameters scope (the
// order type and its further parameters).
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.Services.Linking
{
    public partial class OrderEntryLinkingArgument
    {
        public OrderType OrderType { get; set; }

        public IList<SettingItem> OrderParameters { get; set; }
    }
}
