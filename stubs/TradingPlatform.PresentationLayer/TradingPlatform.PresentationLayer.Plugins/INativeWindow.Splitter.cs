// Stand-in for the trading platform's API: a splitter that a plug-in places in its window.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface INativeWindow
    {
        INativeControl CreateSplitterControl(NativeSplitterType type);
    }
}
