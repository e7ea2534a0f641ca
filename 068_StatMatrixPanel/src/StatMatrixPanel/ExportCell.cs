/*
 * Holds one matrix cell's position, state, text, tooltip and style for export, and a named column
 * that gathers such cells under a header style.
 */
using System.Collections.Generic;
using CorrelationMatrixPanel;
using Style = CorrelationMatrixPanel.CellStyleData;

namespace StatMatrixPanel
{
    internal class ExportCell
    {
        public int ColumnIndex { get; set; }
        public int RowIndex { get; set; }
        public CorrelationMatrixPanel.CellState Type { get; set; }
        public string Text { get; set; }
        public string TooltipText { get; set; }
        public Style Style { get; set; }
    }

    internal sealed class ExportColumn
    {
        public List<ExportCell> Cells { get; set; }
        public string Name { get; set; }
        public Style HeaderStyle { get; set; }

        public ExportColumn(string name, Style headerStyle)
        {
            // The list starts empty, and the exporter provider fills it after construction.
            Cells = new List<ExportCell>();
            Name = name;
            HeaderStyle = headerStyle;
        }
    }
}
