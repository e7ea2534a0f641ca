// Stand-in for the trading platform's API: Bollinger bands: lines 0 upper, 1 middle (moving average), 2 lower, deviation times the standard deviation away.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class BollingerBandsIndicator : Indicator
    {
        private readonly int period;
        private readonly double deviation;
        private readonly PriceType priceType;
        private readonly MaMode maMode;

        public BollingerBandsIndicator(int period, double deviation, PriceType priceType, MaMode maMode) : base("BB", 3)
        {
            this.period = period;
            this.deviation = deviation;
            this.priceType = priceType;
            this.maMode = maMode;
        }

        protected override double[] Calculate(HistoricalData data, int index)
        {
            double middle = MovingAverage(this.maMode, this.period, index, i => data[i][this.priceType], this.Value(index - 1, 1));
            if (index < this.period - 1 || double.IsNaN(middle))
                return new[] { double.NaN, middle, double.NaN };
            double squares = 0;
            for (int i = index - this.period + 1; i <= index; i++)
                squares += Math.Pow(data[i][this.priceType] - middle, 2);
            double band = this.deviation * Math.Sqrt(squares / this.period);
            return new[] { middle + band, middle, middle - band };
        }
    }
}
