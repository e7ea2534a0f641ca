// Stand-in for the trading platform's API: a setting that carries any object (hidden from the user).
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemObject : SettingItem
    {
        public SettingItemObject(string name, object value, int sortIndex = 0) : base(name, value) => this.SortIndex = sortIndex;
    }
}
