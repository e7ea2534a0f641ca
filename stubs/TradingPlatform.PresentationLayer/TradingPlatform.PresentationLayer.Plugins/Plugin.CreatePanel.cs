// Stand-in for the trading platform's API: the platform's item of a panel's context menu that creates another panel of
// its kind (the duplicating item).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        protected NativeMenuItem CreatePanelItem => this.DuplicatePanelItem;
    }
}
