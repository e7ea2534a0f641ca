// Stand-in for the trading platform's API: a splitter that the window places in its grid.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface INativeWindow
    {
        INativeControl CreateSplitterControl(NativeSplitterType type);
    }
}
