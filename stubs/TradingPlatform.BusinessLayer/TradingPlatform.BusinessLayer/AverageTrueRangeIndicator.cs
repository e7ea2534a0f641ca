// Stand-in for the trading platform's API: average true range: line 0, the moving average of the bars' true range.
using System;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class AverageTrueRangeIndicator : Indicator
    {
        private readonly int period;
        private readonly MaMode maMode;

        public AverageTrueRangeIndicator(int period, MaMode maMode) : base("ATR", 1)
        {
            this.period = period;
            this.maMode = maMode;
        }

        protected override double[] Calculate(HistoricalData data, int index)
        {
            double TrueRange(int i)
            {
                var bar = data[i];
                double range = bar[PriceType.High] - bar[PriceType.Low];
                if (i == 0)
                    return range;
                double previousClose = data[i - 1][PriceType.Close];
                return Math.Max(range, Math.Max(Math.Abs(bar[PriceType.High] - previousClose), Math.Abs(bar[PriceType.Low] - previousClose)));
            }
            return new[] { MovingAverage(this.maMode, this.period, index, TrueRange, this.Value(index - 1, 0)) };
        }
    }
}
