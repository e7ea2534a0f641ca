// Stand-in for the trading platform's API: the data that a plug-in offers to the platform's export (none by default), and
// whether the platform offers its export menu for the plug-in.
using TradingPlatform.PresentationLayer.Exporting;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        public bool AllowDataExport { get; set; }

        protected virtual ExporterData GetExportData() => null;

        /// <summary>What the platform's export menu exports for the plug-in.</summary>
        public ExporterData ExportData() => this.GetExportData();
    }
}
