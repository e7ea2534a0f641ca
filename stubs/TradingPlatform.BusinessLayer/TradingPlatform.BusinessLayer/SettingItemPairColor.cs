// Stand-in for the trading platform's API: a setting of two colours, with an optional check box.
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemPairColor : SettingItem
    {
        public SettingItemPairColor(string name, PairColor value, int sortIndex = 0) : base(name, value) => this.SortIndex = sortIndex;

        public bool WithCheckBox { get; set; }
        public bool Checked { get; set; }
    }
}
