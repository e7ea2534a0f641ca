// Stand-in for the trading platform's API: one profile of the host's TPO (market profile) chart: the bars (periods) it
// spans, from the oldest bar of the chart, and for each price level of its step the letters of the periods that traded
// there (A for its first period, B for the next...), with what the chart reads of it: the TPO count, the POC, the value
// area, the mid point, the initial balance, the rotation factor and the volume.
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.TPO
{
    public partial class TPOChartItem
    {
        private const string LetterSet = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";

        public TPOChartItem(IList<HistoryItemBar> bars, int leftIndex, int rightIndex, double step, double valueAreaPercent, int initialBalanceBars)
        {
            this.LeftIndex = leftIndex;
            this.RightIndex = rightIndex;
            this.StartTime = bars[leftIndex].TimeLeft;
            for (int index = leftIndex; index <= rightIndex; index++)
            {
                var bar = bars[index];
                this.Volume += bar.Volume;
                char letter = LetterSet[(index - leftIndex) % LetterSet.Length];
                for (long level = (long)Math.Floor(bar.Low / step); level * step <= bar.High; level++)
                {
                    double price = Math.Round(level * step, 10);
                    this.Letters[price] = this.Letters.TryGetValue(price, out var letters) ? letters + letter : letter.ToString();
                }
                if (index > leftIndex)
                {
                    var previous = bars[index - 1];
                    this.RF += Math.Sign(bar.High - previous.High) + Math.Sign(bar.Low - previous.Low);
                }
            }
            var levels = this.Letters.Keys.ToList();
            if (levels.Count == 0)
                return;
            this.High = levels.Last();
            this.Low = levels.First();
            this.MidPointLevel = Math.Round(Math.Floor((this.High + this.Low) / 2 / step) * step, 10);
            this.TPO = this.Letters.Values.Sum(l => l.Length);
            // The POC: the level with the most letters, the one nearest the mid point of those.
            int most = this.Letters.Values.Max(l => l.Length);
            this.POCLevel = levels.Where(p => this.Letters[p].Length == most).OrderBy(p => Math.Abs(p - this.MidPointLevel)).First();
            // The value area grows from the POC by the side with more letters until it holds the share of all letters.
            int up = levels.IndexOf(this.POCLevel), down = up, count = most;
            while (count < this.TPO * valueAreaPercent && (up < levels.Count - 1 || down > 0))
            {
                int above = up < levels.Count - 1 ? this.Letters[levels[up + 1]].Length : -1;
                int below = down > 0 ? this.Letters[levels[down - 1]].Length : -1;
                if (above >= below)
                    count += this.Letters[levels[++up]].Length;
                else
                    count += this.Letters[levels[--down]].Length;
            }
            this.ValueAreaHigh = levels[up];
            this.ValueAreaLow = levels[down];
            var initialBalance = bars.Skip(leftIndex).Take(Math.Min(Math.Max(initialBalanceBars, 1), rightIndex - leftIndex + 1)).ToList();
            this.InitialBalanceHigh = initialBalance.Max(b => b.High);
            this.InitialBalanceLow = initialBalance.Min(b => b.Low);
        }

        /// <summary>The period (from the profile's first) that a letter stands for.</summary>
        public static int PeriodOf(char letter) => LetterSet.IndexOf(letter);

        public int LeftIndex { get; }

        public int RightIndex { get; }

        public DateTime StartTime { get; }

        /// <summary>The letters of the periods that traded at each price level, from the lowest level.</summary>
        public SortedDictionary<double, string> Letters { get; } = new SortedDictionary<double, string>();

        public TPOChartItemState State { get; set; }

        public bool ShowPOCRay { get; set; }

        public int TPO { get; }

        public int RF { get; }

        public double High { get; }

        public double Low { get; }

        public double POCLevel { get; }

        public double MidPointLevel { get; }

        public double ValueAreaHigh { get; }

        public double ValueAreaLow { get; }

        public double InitialBalanceHigh { get; }

        public double InitialBalanceLow { get; }

        public double Volume { get; }
    }
}
