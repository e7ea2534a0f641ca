// Stand-in for the trading platform's API: a visual group with its place among the groups.
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemVisualGroup
    {
        public SettingItemVisualGroup(string name, int sortIndex) : this(name) => this.SortIndex = sortIndex;

        public int SortIndex { get; set; }
    }
}
