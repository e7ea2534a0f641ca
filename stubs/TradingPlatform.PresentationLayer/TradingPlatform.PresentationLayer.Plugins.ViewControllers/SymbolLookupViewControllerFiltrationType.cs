// Stand-in for the trading platform's API: how a symbol lookup's filtration applies its lists (the Exclude kinds drop
// the symbols listed, the others keep only them).
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public enum SymbolLookupViewControllerFiltrationType
    {
        Include,
        Exclude,
        Included,
        Excluded,
        Hard,
        Fast,
        Exact,
        BySymbolType,
        ByDefinedValues,
        FilterList,
        PluginName,
    }
}
