using System.Collections.Generic;
using TradingPlatform.PresentationLayer.Exporting;

namespace ChartPanel.Export
{
    /// <summary>
    /// Supplies one group of export columns; each row's cells must line up with AllExportColumns by
    /// position.
    /// </summary>
    public interface IChartDataCollector
    {
        /// <summary>
        /// Collector name
        /// </summary>
        string Name { get; }
        /// <summary>
        /// All columns provided by Collector (LastPrice, High, Low and so on).
        /// Columns should be in same order as returned by GetCells
        /// </summary>
        IList<ExporterColumn> AllExportColumns { get; }
        /// <summary>
        /// Should collector be hidden in UI
        /// </summary>
        bool IsHidden { get; }

        /// <summary>
        /// Called before GetCells so the collector can prepare its columns and row data.
        /// </summary>
        void Initialize();
        /// <summary>
        /// The cells for specified row in order provided by <see cref="AllExportColumns"/>
        /// </summary>
        /// <param name="index">Row index</param>
        IEnumerable<ExporterCell> GetCells(int index);
    }
}
