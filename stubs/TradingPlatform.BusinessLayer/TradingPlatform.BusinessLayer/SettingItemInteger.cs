// Stand-in for the trading platform's API: an integer setting with its bounds.

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemInteger : SettingItem
    {
        public SettingItemInteger(string name, int value, int sortIndex = 0) : base(name, value) => this.SortIndex = sortIndex;

        public int Minimum { get; set; } = int.MinValue;
        public int Maximum { get; set; } = int.MaxValue;
        public int Increment { get; set; } = 1;
        public string Dimension { get; set; }
    }
}
