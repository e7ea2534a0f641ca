// Stand-in for the trading platform's API: showing a context menu in a window.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface INativeWindow
    {
        void ShowContextMenu(NativeContextMenu contextMenu);
    }
}
