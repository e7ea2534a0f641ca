// Stand-in for the trading platform's API: how many grid rows a native control spans.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeLayout
    {
        public int RowSpan { get; set; } = 1;
    }
}
