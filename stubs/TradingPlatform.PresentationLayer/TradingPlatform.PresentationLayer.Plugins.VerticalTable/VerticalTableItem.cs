// Stand-in for the trading platform's API: a row of a vertical table: its name, its value (from the data provider by the
// row's key), its group and its position (columns 0 to 3).
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace TradingPlatform.PresentationLayer.Plugins.VerticalTable
{
    public partial class VerticalTableItem : TableItem
    {
        private readonly VerticalTableInfoItem info;
        private readonly ITableItemDataProvider provider;

        public VerticalTableItem()
        {
        }

        public VerticalTableItem(VerticalTableInfoItem info, ITableItemDataProvider provider)
        {
            this.info = info;
            this.provider = provider;
            this.DataObject = info;
        }

        public string InfoKey => this.info?.Key;

        public override bool Hidden => this.info != null && (this.info.Hidden || !this.info.Visible);

        public override List<TableColumnDefinition> ColumnsDefinition => new List<TableColumnDefinition>
        {
            new TableColumnDefinition("Name"),
            new TableColumnDefinition("Value"),
            new TableColumnDefinition("Group", visible: false),
            new TableColumnDefinition("SortIndex", TableComparingType.Int, visible: false),
        };

        public override (object, string) GetCellValue(int columnIndex, bool RequireFormattedValue = true)
        {
            if (this.info == null)
                return (null, null);
            switch (columnIndex)
            {
                case 0:
                    string name = loc.key(this.info.ItemName);
                    return (name, name);
                case 1:
                    return this.provider.GetValue(this.info.Key, RequireFormattedValue);
                case 2:
                    string group = this.provider.GetGroupName(this.info.Key);
                    return (group, group);
                case 3:
                    int index = this.provider.GetSortIndex(this.info.Key);
                    return (index, index.ToString());
                default:
                    return (null, null);
            }
        }
    }
}
