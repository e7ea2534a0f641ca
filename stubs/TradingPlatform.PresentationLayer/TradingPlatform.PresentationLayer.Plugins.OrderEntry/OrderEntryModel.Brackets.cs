// Stand-in for the trading platform's API: an order entry model's brackets and its order placing strategy.
namespace TradingPlatform.PresentationLayer.Plugins.OrderEntry
{
    public partial class OrderEntryModel
    {
        public OrderEntryBracketsParameters BracketsParameters { get; set; }

        public OrderEntryPlacingStrategyParameters PlacingStrategyParameters { get; set; }
    }
}
