// Stand-in for the trading platform's API: the table's columns and rows (their values and texts) for the platform's
// export, in the order the columns are shown.
using System.Linq;
using TradingPlatform.PresentationLayer.Exporting;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class Table
    {
        public ExporterData GetExpoprterData()
        {
            var data = new ExporterData();
            var columns = this.tableColumns.OrderBy(c => c.DisplayIndex).ToList();
            data.Columns.AddRange(columns.Select(c => new ExporterColumn { Header = c.HeaderText, Visible = c.visible && !c.Hidden }));
            foreach (var row in this.rows.ToList())
            {
                var exported = new ExporterRow();
                exported.Cells.AddRange(columns.Select(c => c.Index < row.Cells.Count
                    ? new ExporterCell { Value = row.Cells[c.Index].Value, FormattedValue = row.Cells[c.Index].FormattedValue }
                    : new ExporterCell()));
                data.Rows.Add(exported);
            }
            return data;
        }
    }
}
