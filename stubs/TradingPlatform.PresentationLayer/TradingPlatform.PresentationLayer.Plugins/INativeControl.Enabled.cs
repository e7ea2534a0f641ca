// Stand-in for the trading platform's API: whether the user can work a control of the window (drag a splitter).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface INativeControl
    {
        bool IsEnabled { get; set; }
    }
}
