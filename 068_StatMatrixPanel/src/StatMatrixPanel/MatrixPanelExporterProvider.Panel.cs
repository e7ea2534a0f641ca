using System;
using System.Collections.Generic;
using TradingPlatform.PresentationLayer.Exporting;

namespace StatMatrixPanel
{
    /// <summary>
    /// The names under which the panel (its MatrixTableView) calls the matrix's table view: the values positions, the
    /// page's rows, the columns replayed, the export, and its handlers of added columns and of style changes.
    /// </summary>
    internal sealed partial class MatrixPanelExporterProvider
    {
        public static string[] AvailablePositions => MatrixValuesPositions;

        internal IEnumerable<ExportCell> GetRows() => GetCells();

        internal void Reset() => RaiseAllColumns();

        internal ExporterData GetExportData() => GetExporterData();

        /// <summary>A column (and its row) for the page: on a symbol added, and for each column on Reset.</summary>
        internal void OnSendMessage(Action<ExportColumn, ExportRow, string> handler) => ExportColumnAdded += handler;

        /// <summary>The values position or the theme's colours and fonts changed.</summary>
        internal void OnColorChanged(EventHandler handler) => ValuesPositionChanged += handler;
    }
}
