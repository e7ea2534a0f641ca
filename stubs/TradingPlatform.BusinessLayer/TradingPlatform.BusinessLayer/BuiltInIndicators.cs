// Stand-in for the trading platform's API: the platform's built-in indicators.

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class BuiltInIndicators
    {
        /// <summary>
        /// calculationType is ignored in this stub; the platform's built-in indicators honour it.
        /// </summary>
        public Indicator BB(int period, double deviation, PriceType priceType, MaMode maMode, IndicatorCalculationType calculationType = IndicatorCalculationType.AllAvailableData) =>
            new BollingerBandsIndicator(period, deviation, priceType, maMode);

        public Indicator ATR(int period, MaMode maMode, IndicatorCalculationType calculationType = IndicatorCalculationType.AllAvailableData) =>
            new AverageTrueRangeIndicator(period, maMode);

        public Indicator MACD(int fastPeriod, int slowPeriod, int signalPeriod, IndicatorCalculationType calculationType = IndicatorCalculationType.AllAvailableData) =>
            new MovingAverageConvergenceDivergenceIndicator(fastPeriod, slowPeriod, signalPeriod);
    }
}
