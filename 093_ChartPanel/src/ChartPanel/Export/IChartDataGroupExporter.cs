using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Exporting;

namespace ChartPanel.Export
{
    /// <summary>
    /// Gathers the registered collectors and writes their columns to one file through a chosen
    /// exporter.
    /// </summary>
    public interface IChartDataGroupExporter
    {
        /// <summary>
        /// All registered <see cref="IChartDataCollector"/>
        /// </summary>
        List<IChartDataCollector> ChartDataCollectors { get; }
        /// <summary>
        /// All supported exporters
        /// </summary>
        List<IExporter> AllowedExportServices { get; }
        /// <summary>
        /// Group exporter file name
        /// </summary>
        string DefaultFileName { get; }

        /// <summary>
        /// Separator placed between values in the exported file; settable so the user can pick it
        /// before exporting.
        /// </summary>
        ExporterSeparatorItem SeparatorItem { get; set; }
        /// <summary>
        /// Timezone of source data
        /// </summary>
        TimeZone SourceTimezone { get; }
        /// <summary>
        /// Timezone to convert data to, or null for no conversion
        /// </summary>
        TimeZone? DestinationTimezone { get; set; }

        /// <summary>
        /// Exports data to the specified file
        /// </summary>
        /// <param name="filePath">File path</param>
        void Export(string filePath);
    }
}
