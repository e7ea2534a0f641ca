// Stand-in for the trading platform's API: what a table panel sets on its table for statistics: the totals row (each
// column's sum, formatted by the panel), the text shown when there are no rows, and a row found by its object's unique id.
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class Table
    {
        public bool ShowTotal { get; set; }

        public string NoDataGlyph { get; set; }

        public event TableFormatTotalHandler TableFormatTotal;

        public int RealRowsCount
        {
            get
            {
                lock (this.rows)
                    return this.rows.Count(r => r is not TableGroupRow);
            }
        }

        /// <summary>The total of a column whose definition shows one: the sum of its rows' values, as the panel formats it.</summary>
        public string GetTotalText(int columnIndex)
        {
            if (!this.ShowTotal || columnIndex >= this.tableColumns.Count || !this.tableColumns[columnIndex].Definition.ShowTotal)
                return null;
            double total;
            lock (this.rows)
                total = this.rows.Where(r => r is not TableGroupRow && columnIndex < r.Cells.Count && r.Cells[columnIndex].Value is System.IConvertible)
                    .Sum(r => System.Convert.ToDouble(r.Cells[columnIndex].Value, System.Globalization.CultureInfo.InvariantCulture));
            return this.TableFormatTotal?.Invoke(total, columnIndex, null) ?? total.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public TableRow FindRow(string uniqueId)
        {
            lock (this.rows)
                return this.rows.FirstOrDefault(r => r.item?.DataObject is IUniqueID id && id.UniqueId == uniqueId);
        }

        /// <summary>Reads the cells of every row again (columns whose values change all the time).</summary>
        public void UpdateForceUpdateColumns() => this.UpdateAllItems();

        /// <summary>The header's menu lists the columns by their header text, which the panel just changed: redraws it.</summary>
        public virtual void UpdateHeaderContextMenu() => this.Redraw();
    }
}
