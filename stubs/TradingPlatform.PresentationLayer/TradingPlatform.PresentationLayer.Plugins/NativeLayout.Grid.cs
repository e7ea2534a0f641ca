// Stand-in for the trading platform's API: the rest of where a native control sits: its grid cell, vertical alignment,
// height and visibility. The stand-in window keeps these values; it gives every control the window's size.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeLayout
    {
        public NativeVerticalAlignment VerticalAlignment { get; set; }
        public double Height { get; set; } = double.NaN;
        public bool Visible { get; set; } = true;
        public int Row { get; set; }
        public int Column { get; set; }
        public int ColumnSpan { get; set; } = 1;
    }
}
