// Stand-in for the trading platform's API: the TPO chart's series data: its bars (the build-from aggregation) grouped
// into profiles of the profile period (in the selected time zone; a custom period groups that many bars), made when
// first read and again after ClearState; the renderer merges and divides them.
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.TPO
{
    public class TPOChartCasheItem : CashItem, ICustomizable
    {
        private readonly TPOChartSettings settings;
        private List<TPOChartItem> profiles;

        public TPOChartCasheItem(HistoricalData historicalData, TPOChartSettings settings)
            : base(historicalData) => this.settings = settings;

        public IList<SettingItem> Settings { get; set; } = new List<SettingItem>();

        public List<TPOChartItem> Profiles => this.profiles ??= this.BuildProfiles();

        /// <summary>The bars from the oldest.</summary>
        public List<HistoryItemBar> Bars => Enumerable.Range(0, this.Count).Select(i => (HistoryItemBar)this.historicalData[i, SeekOriginHistory.Begin]).ToList();

        /// <summary>Drops the profiles (and their merges and divisions); they are made again when next read.</summary>
        public void ClearState() => this.profiles = null;

        /// <summary>A profile over the bars from left to right (from the oldest), with the settings' step and value area.</summary>
        public TPOChartItem CreateProfile(int leftIndex, int rightIndex)
        {
            var bars = this.Bars;
            double step = (this.historicalData.Symbol?.TickSize ?? 1) * (this.settings.UseCustomStep ? Math.Max(1, this.settings.CustomStep) : 1);
            var initialBalanceEnd = bars[leftIndex].TimeLeft + new Period(this.settings.InitialBalancePeriod, Math.Max(1, this.settings.InitialBalanceKoeficient)).Duration;
            int initialBalanceBars = bars.Skip(leftIndex).Take(rightIndex - leftIndex + 1).Count(b => b.TimeLeft < initialBalanceEnd);
            return new TPOChartItem(bars, leftIndex, rightIndex, step, this.settings.ValueAreaPercent, initialBalanceBars);
        }

        private List<TPOChartItem> BuildProfiles()
        {
            var result = new List<TPOChartItem>();
            var bars = this.Bars;
            int left = 0;
            for (int index = 1; index <= bars.Count; index++)
            {
                if (index < bars.Count && this.ProfileKey(bars[index], index) == this.ProfileKey(bars[left], left))
                    continue;
                result.Add(this.CreateProfile(left, index - 1));
                left = index;
            }
            return result;
        }

        private long ProfileKey(HistoryItemBar bar, int index)
        {
            int koeficient = Math.Max(1, this.settings.ProfileKoeficient);
            if (this.settings.ProfilePeriod == BasePeriod.Customizable || this.settings.ProfilePeriod == BasePeriod.Tick)
                return index / koeficient;
            var local = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(bar.TimeLeft);
            return this.settings.ProfilePeriod switch
            {
                BasePeriod.Year => local.Year / koeficient,
                BasePeriod.Month => (local.Year * 12 + local.Month - 1) / koeficient,
                BasePeriod.Week => local.Date.Ticks / TimeSpan.TicksPerDay / 7 / koeficient,
                _ => local.Ticks / new Period(this.settings.ProfilePeriod, koeficient).Ticks,
            };
        }
    }
}
