// Stand-in for the trading platform's API: a context menu that the platform shows on its own (not a window's), e.g.
// the symbol lists menu; it keeps the one shown last, for the user to pick from.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public sealed partial class Application
    {
        public NativeContextMenu ContextMenu { get; private set; }

        public void ShowContextMenu(NativeContextMenu contextMenu) => this.ContextMenu = contextMenu;
    }
}
