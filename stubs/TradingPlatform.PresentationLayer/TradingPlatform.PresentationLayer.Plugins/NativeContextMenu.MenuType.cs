// Stand-in for the trading platform's API: how a context menu is shown.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeContextMenu
    {
        public ContextMenuType MenuType { get; set; }
    }
}
