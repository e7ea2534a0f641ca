// Stand-in for the trading platform's API: one of the platform's exporters (a file format), which writes a table.
namespace TradingPlatform.PresentationLayer.Exporting
{
    public partial interface IExporter
    {
        string Name { get; }

        /// <summary>The file extension with its dot (".csv").</summary>
        string Extension { get; }

        /// <summary>The file dialog's filter entry ("CSV file|*.csv").</summary>
        string ExtensionWithComment { get; }

        void Export(ExporterParams parameters);
    }
}
