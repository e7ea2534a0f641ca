// Stand-in for the trading platform's API: a row of a vertical table: the item's name, its value (from the data
// provider), its group and its order.
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace TradingPlatform.PresentationLayer.Plugins.VerticalTable
{
    public partial class VerticalTableItem : TableItem
    {
        private static readonly List<TableColumnDefinition> Columns = new List<TableColumnDefinition>
        {
            new TableColumnDefinition("Name"),
            new TableColumnDefinition("Value"),
            new TableColumnDefinition("Group", TableComparingType.String, 100, false),
            new TableColumnDefinition("Sort", TableComparingType.Int, 100, false),
        };

        private readonly ITableItemDataProvider provider;

        public VerticalTableItem()
        {
        }

        public VerticalTableItem(VerticalTableInfoItem info, ITableItemDataProvider provider)
        {
            this.DataObject = info;
            this.provider = provider;
        }

        public override List<TableColumnDefinition> ColumnsDefinition => Columns;

        public VerticalTableInfoItem Info => this.DataObject as VerticalTableInfoItem;

        public string InfoKey => this.Info?.Key;

        public override bool Visible => this.Info != null && this.Info.Visible && !this.Info.Hidden;

        public override (object, string) GetCellValue(int columnIndex, bool RequireFormattedValue = true)
        {
            if (this.Info == null || this.provider == null)
                return (null, null);
            switch (columnIndex)
            {
                case 0:
                    return (this.Info.ItemName, loc._(this.Info.ItemName));
                case 1:
                    return this.provider.GetValue(this.Info.Key, RequireFormattedValue);
                case 2:
                    string group = this.provider.GetGroupName(this.Info.Key);
                    return (group, group);
                default:
                    int sortIndex = this.provider.GetSortIndex(this.Info.Key);
                    return (sortIndex, sortIndex.ToString());
            }
        }
    }
}
