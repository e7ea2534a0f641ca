// Stand-in for the trading platform's API: a text setting.

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemString : SettingItem
    {
        public SettingItemString(string name, string value, int sortIndex = 0) : base(name, value) => this.SortIndex = sortIndex;
    }
}
