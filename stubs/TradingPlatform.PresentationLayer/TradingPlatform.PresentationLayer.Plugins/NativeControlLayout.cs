// Stand-in for the trading platform's API: where a native control of a plug-in's window is laid out (its grid cell,
// margins, alignment, height and visibility). The stand-in window keeps these values; it gives every control the
// window's size.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeControlLayout
    {
        public NativeThickness Margin { get; set; }
        public NativeVerticalAlignment VerticalAlignment { get; set; }
        public int Height { get; set; }
        public bool Visible { get; set; } = true;
        public int Row { get; set; }
        public int Column { get; set; }
        public int ColumnSpan { get; set; } = 1;
    }
}
