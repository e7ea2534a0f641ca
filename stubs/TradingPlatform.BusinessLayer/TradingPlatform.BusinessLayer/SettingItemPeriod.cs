// Stand-in for the trading platform's API: a setting that holds a history period.
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemPeriod : SettingItem
    {
        public SettingItemPeriod(string name, Period value, int sortIndex = 0) : base(name, value) => this.SortIndex = sortIndex;
    }
}
