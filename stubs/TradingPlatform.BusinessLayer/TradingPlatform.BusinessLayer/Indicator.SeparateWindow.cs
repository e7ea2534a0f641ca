// Stand-in for the trading platform's API: an indicator drawn in a window of its own under the chart (not over the prices).
namespace TradingPlatform.BusinessLayer
{
    public abstract partial class Indicator
    {
        public bool SeparateWindow { get; set; }
    }
}
