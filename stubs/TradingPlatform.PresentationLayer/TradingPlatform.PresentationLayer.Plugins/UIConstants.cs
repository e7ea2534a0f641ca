// Stand-in for the trading platform's API: names of the platform's own controls (the tab strip of a group panel).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public static partial class UIConstants
    {
        public const string InGroupTabsHeight = nameof(InGroupTabsHeight);
    }
}
