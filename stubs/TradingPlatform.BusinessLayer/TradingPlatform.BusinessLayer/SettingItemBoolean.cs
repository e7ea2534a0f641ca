// Stand-in for the trading platform's API: a yes/no setting.

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemBoolean : SettingItem
    {
        public SettingItemBoolean(string name, bool value, int sortIndex = 0) : base(name, value) => this.SortIndex = sortIndex;
    }
}
