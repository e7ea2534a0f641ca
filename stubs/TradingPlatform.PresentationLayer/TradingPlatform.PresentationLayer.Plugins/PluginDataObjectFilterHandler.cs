// Stand-in for the trading platform's API: a filter that a plug-in's caller sets on what the plug-in shows.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public delegate bool PluginDataObjectFilterHandler(object dataObject);
}
