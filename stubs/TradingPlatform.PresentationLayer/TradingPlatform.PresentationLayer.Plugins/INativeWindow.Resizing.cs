// Stand-in for the trading platform's API: whether the user may change a window's width.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface INativeWindow
    {
        bool DisableWidthResizing { get; set; }
    }
}
