// Stand-in for the trading platform's API: a row's cells in the columns that a panel added to its table.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableRow
    {
        /// <summary>The cell at the index: the item's own, or the added column's after the item's columns.</summary>
        private (object, string) GetCellValue(TableItem item, int index)
        {
            int own = item.ColumnsDefinition.Count;
            if (index < own)
                return item.GetCellValue(index);
            IReadOnlyList<TableColumnCustom> custom = item.Table?.CustomColumns;
            return custom != null && index - own < custom.Count ? custom[index - own].GetCellValue(this) : (null, null);
        }

        private int CellCount(TableItem item) => item.ColumnsDefinition.Count + (item.Table?.CustomColumns.Count ?? 0);
    }
}
