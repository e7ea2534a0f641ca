// Stand-in for the trading platform's API: a setting chosen on a slider of a number of steps.
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemSlider : SettingItem
    {
        public SettingItemSlider(string name, ulong value, int sortIndex = 0) : base(name, value) => this.SortIndex = sortIndex;

        public int StepsCount { get; set; }
    }
}
