// Stand-in for the trading platform's API: the platform's indicators.

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class IndicatorsManager
    {
        public BuiltInIndicators BuiltIn { get; } = new BuiltInIndicators();
    }
}
