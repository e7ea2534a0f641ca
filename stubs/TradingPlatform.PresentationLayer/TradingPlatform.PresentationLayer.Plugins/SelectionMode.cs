// Stand-in for the trading platform's API: how many items a picker lets the user choose (a picker's parameter), and how
// the platform lets the user pick a plug-in's symbols (a custom property of its PluginInfo).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum SelectionMode
    {
        Single,
        Multiple,
        List,
    }
}
