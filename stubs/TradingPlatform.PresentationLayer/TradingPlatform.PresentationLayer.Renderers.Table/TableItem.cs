// Stand-in for the trading platform's API: one object shown as a row of a table: it declares the columns and gives each
// cell's value and text.
using System;
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public abstract partial class TableItem : IDisposable
    {
        public virtual List<TableColumnDefinition> ColumnsDefinition => new List<TableColumnDefinition>();

        /// <summary>The cell's value (to sort and compare) and its text.</summary>
        public abstract (object, string) GetCellValue(int columnIndex, bool RequireFormattedValue = true);

        public virtual void Initialize()
        {
        }

        public virtual void Dispose()
        {
        }
    }
}
