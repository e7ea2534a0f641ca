// Stand-in for the trading platform's API: how the platform lets the user pick a plug-in's symbols (a custom property of
// its PluginInfo).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum SelectionMode
    {
        List,
    }
}
