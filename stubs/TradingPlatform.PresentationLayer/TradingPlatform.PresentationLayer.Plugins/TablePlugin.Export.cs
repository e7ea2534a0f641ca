// Stand-in for the trading platform's API: a table panel exports its table's rows.
using TradingPlatform.PresentationLayer.Exporting;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class TablePlugin
    {
        protected override ExporterData GetExportData() => this.table?.GetExpoprterData();
    }
}
