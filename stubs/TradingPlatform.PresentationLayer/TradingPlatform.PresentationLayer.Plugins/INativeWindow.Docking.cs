// Stand-in for the trading platform's API: whether a plug-in's window is docked in the main window.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface INativeWindow
    {
        bool IsDocked { get; }
    }
}
