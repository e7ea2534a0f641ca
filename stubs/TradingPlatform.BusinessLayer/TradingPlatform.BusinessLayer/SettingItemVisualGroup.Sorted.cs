// Stand-in for the trading platform's API: a visual group placed at a sort index, inside a parent group or at the top.
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemVisualGroup
    {
        public SettingItemVisualGroup(string name, int sortIndex, SettingItemVisualGroup parentGroup = null)
            : this(name)
        {
            this.SortIndex = sortIndex;
            this.ParentGroup = parentGroup;
            parentGroup?.childGroups.Add(this);
        }

        public int SortIndex { get; set; }

        public SettingItemVisualGroup ParentGroup { get; set; }
    }
}
