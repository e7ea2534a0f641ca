// Stand-in for the trading platform's API: the filter cleared by its owner (as the filter menu's Clear does).
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public abstract partial class FilterButtonViewController
    {
        public void ClearFilter() => this.OnClearFilter();
    }
}
