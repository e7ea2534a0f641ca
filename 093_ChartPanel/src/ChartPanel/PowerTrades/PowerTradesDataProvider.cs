using TradingPlatform.PresentationLayer.Renderers.Table;

namespace ChartPanel.PowerTrades
{
    /// <summary>
    /// What the power trades table hands the table view that it opens by name (OpenTablePlugin): the table whose rows the
    /// view shows. Written from its one caller.
    /// </summary>
    internal class PowerTradesDataProvider
    {
        public PowerTradesDataProvider(Table table) => this.Table = table;

        public Table Table { get; }
    }
}
