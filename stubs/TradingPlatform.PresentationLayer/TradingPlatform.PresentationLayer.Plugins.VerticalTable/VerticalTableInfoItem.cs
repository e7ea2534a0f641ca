// Stand-in for the trading platform's API: one row of a vertical table (a name and a value, found by its key), in a group
// at a position; a link, or editable through a setting item.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.VerticalTable
{
    public partial class VerticalTableInfoItem
    {
        public string Key { get; set; }
        public string ItemName { get; set; }
        public string GroupName { get; set; }
        public string ToolTip { get; set; }
        public int SortIndex { get; set; }
        public bool Visible { get; set; }
        public bool Hidden { get; set; }
        public bool IsLink { get; set; }
        public VerticalTableEditingInfo EditingInfo { get; set; }

        public VerticalTableInfoItem Copy() => (VerticalTableInfoItem)this.MemberwiseClone();

        /// <summary>Takes the row's key, name, group, tooltip, position and visibility from a symbol's or account's extra field.</summary>
        public void UpdateBy(AdditionalInfoItem item)
        {
            this.Key = item.Id;
            this.ItemName = item.NameKey ?? item.Id;
            this.GroupName = item.GroupInfo;
            this.ToolTip = item.ToolTipKey;
            this.SortIndex = item.SortIndex;
            this.Visible = item.Visible;
            this.Hidden = item.Hidden;
        }
    }
}
