// Stand-in for the trading platform's API: where a native control sits in its window (its margins and width; a width
// of NaN fills the window).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeLayout
    {
        public NativeThickness Margin { get; set; }

        public double Width { get; set; } = double.NaN;
    }
}
