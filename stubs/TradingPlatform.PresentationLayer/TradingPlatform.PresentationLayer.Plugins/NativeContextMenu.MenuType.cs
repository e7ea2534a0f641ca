// Stand-in for the trading platform's API: the look that a context menu is shown with.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeContextMenu
    {
        public ContextMenuType MenuType { get; set; }
    }
}
