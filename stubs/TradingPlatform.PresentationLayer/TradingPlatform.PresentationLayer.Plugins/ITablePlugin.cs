// Stand-in for the trading platform's API: a plug-in whose main view is a table.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface ITablePlugin
    {
        TradingPlatform.PresentationLayer.Renderers.Table.Table Table { get; }
    }
}
