// Stand-in for the trading platform's API: a setting whose value is a pair of colours.
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemPairColor : SettingItem
    {
        public SettingItemPairColor(string name, PairColor value, int sortIndex = 0) : base(name, value) => this.SortIndex = sortIndex;
    }
}
