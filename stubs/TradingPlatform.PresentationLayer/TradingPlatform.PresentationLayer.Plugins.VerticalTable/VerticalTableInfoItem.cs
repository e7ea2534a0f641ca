// Stand-in for the trading platform's API: one row of a vertical (name, value) table: its key, name, group, order,
// tooltip, how its value is written and how it is edited; it takes these from an object's extra field.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.VerticalTable
{
    public partial class VerticalTableInfoItem
    {
        public string Key { get; set; }
        public string ItemName { get; set; }
        public string GroupName { get; set; }
        public int SortIndex { get; set; }
        public string ToolTip { get; set; }
        public bool Visible { get; set; } = true;
        public bool Hidden { get; set; }
        public bool IsLink { get; set; }
        public AdditionalInfoItemFormatingType FormatingType { get; set; }
        public EditingInfo EditingInfo { get; set; }

        public void UpdateBy(AdditionalInfoItem item)
        {
            this.Key = item.Id;
            this.ItemName = item.NameKey;
            this.ToolTip = item.ToolTipKey;
            this.GroupName = item.GroupInfo;
            this.SortIndex = item.SortIndex;
            this.FormatingType = item.FormatingType;
            this.Visible = item.Visible;
            this.EditingInfo = item.EditingInfo;
        }
    }
}
