// Stand-in for the trading platform's API: whether a renderer that took a mouse press asks for the mouse's moves until
// its release (also those outside it).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartMouseNativeEventArgs
    {
        public bool NeedMouseCapture { get; set; }
    }
}
