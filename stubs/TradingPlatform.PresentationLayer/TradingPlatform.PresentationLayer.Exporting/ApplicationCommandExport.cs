// Stand-in for the trading platform's API: asks the platform to write a table with the exporter of that name.
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Exporting
{
    public partial class ApplicationCommandExport : ApplicationCommand
    {
        public string ExporterName { get; set; }

        public ExporterParams exporterParams { get; set; }
    }
}
