// Stand-in for the trading platform's API: a native control's horizontal alignment in its window's cell.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeLayout
    {
        public NativeHorizontalAlignment HorizontalAlignment { get; set; }
    }
}
