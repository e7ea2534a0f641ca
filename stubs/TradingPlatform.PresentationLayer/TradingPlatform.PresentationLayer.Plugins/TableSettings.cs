// Stand-in for the trading platform's API: the names of the platform's general settings that tables follow.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public static partial class TableSettings
    {
        public const string DisplayQuantityInLots = "DisplayQuantityInLots";
    }
}
