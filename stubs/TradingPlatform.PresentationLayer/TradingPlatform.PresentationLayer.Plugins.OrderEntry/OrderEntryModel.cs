// Stand-in for the trading platform's API: the data an order entry screen is filled from (the order's parameters).
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.OrderEntry
{
    public partial class OrderEntryModel
    {
        public OrderRequestParameters OrderParameters { get; set; }
    }
}
