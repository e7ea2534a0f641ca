// Stand-in for the trading platform's API: MACD: line 0 the fast less the slow exponential average of the closes, 1 its signal average, 2 their difference.
using System;
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class MovingAverageConvergenceDivergenceIndicator : Indicator
    {
        private readonly int fastPeriod;
        private readonly int slowPeriod;
        private readonly int signalPeriod;
        private readonly List<(double Fast, double Slow)> averages = new List<(double, double)>();

        public MovingAverageConvergenceDivergenceIndicator(int fastPeriod, int slowPeriod, int signalPeriod) : base("MACD", 3)
        {
            this.fastPeriod = fastPeriod;
            this.slowPeriod = slowPeriod;
            this.signalPeriod = signalPeriod;
        }

        protected override double[] Calculate(HistoricalData data, int index)
        {
            if (index == 0)
                this.averages.Clear();
            var previous = index > 0 ? this.averages[index - 1] : (double.NaN, double.NaN);
            Func<int, double> close = i => data[i][PriceType.Close];
            var current = (MovingAverage(MaMode.EMA, this.fastPeriod, index, close, previous.Item1), MovingAverage(MaMode.EMA, this.slowPeriod, index, close, previous.Item2));
            if (index < this.averages.Count)
                this.averages[index] = current;
            else
                this.averages.Add(current);
            double macd = current.Item1 - current.Item2;
            double signal = MovingAverage(MaMode.EMA, this.signalPeriod, index, i => i == index ? macd : this.Value(i, 0), this.Value(index - 1, 1));
            return new[] { macd, signal, macd - signal };
        }
    }
}
