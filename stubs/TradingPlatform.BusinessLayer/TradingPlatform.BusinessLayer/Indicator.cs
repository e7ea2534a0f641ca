// Stand-in for the trading platform's API: an indicator calculated on a symbol's history, one value a line a bar.
using System;
using System.Collections.Generic;
using System.Threading;

namespace TradingPlatform.BusinessLayer
{
    public abstract partial class Indicator
    {
        private readonly List<double[]> values = new List<double[]>();

        protected Indicator(string name, int linesCount)
        {
            this.Name = name;
            this.LinesCount = linesCount;
        }

        public string Name { get; }
        public int LinesCount { get; }
        public HistoricalData HistoricalData { get; private set; }

        /// <summary>The line's value on the bar offset bars back from the last one (NaN where there is none yet).</summary>
        public double GetValue(int offset = 0, int lineIndex = 0)
        {
            lock (this.values)
            {
                int index = this.values.Count - 1 - offset;
                return index >= 0 && lineIndex < this.LinesCount ? this.values[index][lineIndex] : double.NaN;
            }
        }

        /// <summary>The line's value on bar index (counted from the first bar) as calculated so far.</summary>
        protected double Value(int index, int lineIndex)
        {
            lock (this.values)
                return index >= 0 && index < this.values.Count ? this.values[index][lineIndex] : double.NaN;
        }

        /// <summary>The values of every line on bar index; the bars before it are calculated.</summary>
        protected abstract double[] Calculate(HistoricalData data, int index);

        internal void Attach(HistoricalData data)
        {
            this.HistoricalData = data;
            lock (this.values)
                this.values.Clear();
            for (int i = 0; i < data.Count; i++)
                this.Update(data, i);
        }

        /// <summary>(Re)calculates bar index: the last bar when it changed, or a new one.</summary>
        internal void Update(HistoricalData data, int index)
        {
            var result = this.Calculate(data, index);
            lock (this.values)
            {
                if (index < this.values.Count)
                    this.values[index] = result;
                else
                    this.values.Add(result);
            }
        }

        /// <summary>A moving average on bar index of values given by bar, recursive ones continuing their previous value.</summary>
        protected static double MovingAverage(MaMode mode, int period, int index, Func<int, double> value, double previous)
        {
            if (mode == MaMode.EMA || mode == MaMode.SMMA)
            {
                double k = mode == MaMode.EMA ? 2.0 / (period + 1) : 1.0 / period;
                return double.IsNaN(previous) ? value(index) : previous + k * (value(index) - previous);
            }
            if (index < period - 1)
                return double.NaN;
            double sum = 0, weights = 0;
            for (int i = 0; i < period; i++)
            {
                double weight = mode == MaMode.LWMA ? period - i : 1;
                sum += weight * value(index - i);
                weights += weight;
            }
            return sum / weights;
        }
    }
}
