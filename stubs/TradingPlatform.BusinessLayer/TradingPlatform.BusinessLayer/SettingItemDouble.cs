// Stand-in for the trading platform's API: a number setting with its editor's bounds and precision.
namespace TradingPlatform.BusinessLayer
{
    public class SettingItemDouble : SettingItem
    {
        public SettingItemDouble(string name, double value, int sortIndex = 0) : base(name, value) => this.SortIndex = sortIndex;

        public double Minimum { get; set; } = double.MinValue;

        public double Maximum { get; set; } = double.MaxValue;

        public double Increment { get; set; } = 1;

        public int DecimalPlaces { get; set; }
    }
}
