// Stand-in for the trading platform's API: what a ladder column asks of its control after a mouse event: to get the
// mouse's next events even outside it, to rebuild the rows, to draw again.
namespace TradingPlatform.PresentationLayer.Renderers
{
    public partial class ScalperMouseNativeEventArgs
    {
        public bool NeedMouseCapture { get; set; }
        public bool NeedRecalculateItems { get; set; }
        public bool NeedRedraw { get; set; }
    }
}
