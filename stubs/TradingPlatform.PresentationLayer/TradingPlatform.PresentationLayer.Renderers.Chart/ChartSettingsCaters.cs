// Stand-in for the trading platform's API: the names of the chart's own settings that its panel looks for; each gives
// its own name.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public static partial class ChartSettingsCaters
    {
        public const string TimeSalesVisible = nameof(TimeSalesVisible);
        public const string TradableWidgetsActive = nameof(TradableWidgetsActive);
    }
}
