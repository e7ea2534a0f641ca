// Stand-in for the trading platform's API: showing or hiding a rendering control.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IRenderingNativeControl
    {
        bool Visible { get; set; }
    }
}
