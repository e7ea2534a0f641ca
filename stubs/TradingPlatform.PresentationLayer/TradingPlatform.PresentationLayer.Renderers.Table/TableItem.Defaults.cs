// Stand-in for the trading platform's API: the value that a cell with nothing to show sorts by (its column's kind's).
using System;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public abstract partial class TableItem
    {
        protected object GetDefaultValueForColumn(int columnIndex)
        {
            var columns = this.ColumnsDefinition;
            if (columnIndex < 0 || columnIndex >= columns.Count)
                return null;
            return columns[columnIndex].ComparingType switch
            {
                TableComparingType.Int => 0,
                TableComparingType.Long => 0L,
                TableComparingType.Double => 0d,
                TableComparingType.DateTime => DateTime.MinValue,
                _ => string.Empty,
            };
        }
    }
}
