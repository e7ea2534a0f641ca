// Stand-in for the trading platform's API: a native control of a plug-in's window, laid out in the window's grid.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface INativeControl
    {
        NativeLayout Layout { get; }
    }
}
