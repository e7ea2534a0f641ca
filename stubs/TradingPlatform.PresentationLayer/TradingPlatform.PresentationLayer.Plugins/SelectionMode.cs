// Stand-in for the trading platform's API: how many items a picker lets the user choose (a picker's parameter), or
// that a plug-in's symbols are picked from a list (a custom property of its PluginInfo).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum SelectionMode
    {
        Single,
        Multiple,
        List,
        Source,
        Multiselect = Multiple,
    }
}
