// Stand-in for the trading platform's API: the core's indicators.
namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public IndicatorsManager Indicators { get; } = new IndicatorsManager();
    }
}
