// Stand-in for the trading platform's API: a number setting with its bounds and precision.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemDouble : SettingItem
    {
        public SettingItemDouble(string name, double value, int sortIndex = 0) : base(name, value) => this.SortIndex = sortIndex;

        public double Minimum { get; set; } = double.MinValue;
        public double Maximum { get; set; } = double.MaxValue;
        public double Increment { get; set; } = 1;
        public int DecimalPlaces { get; set; } = 2;
        public string Dimension { get; set; }
    }
}
