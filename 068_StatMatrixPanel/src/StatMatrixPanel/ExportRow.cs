using System.Collections.Generic;
using CorrelationMatrixPanel;
using Style = CorrelationMatrixPanel.CellStyleData;

namespace StatMatrixPanel
{
    /// <summary>
    /// Excel row
    /// </summary>
    internal sealed class ExportRow
    {
        /// <summary>
        /// Excel row cells
        /// </summary>
        public List<ExportCell> Cells { get; set; }
        /// <summary>
        /// Excel row name
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Excel row header style
        /// </summary>
        public Style HeaderStyle { get; set; }

        /// <summary>
        /// Cells start empty and are filled by MatrixPanelExporterProvider.
        /// </summary>
        public ExportRow(string name, Style headerStyle)
        {
            Cells = new List<ExportCell>();
            Name = name;
            HeaderStyle = headerStyle;
            HeaderStyle = headerStyle;
        }
    }
}
