// Stand-in for the trading platform's API: the margins between an outer rectangle and an inner one.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial struct NativeThickness
    {
        public NativeThickness(Rectangle outer, Rectangle inner)
            : this(inner.Left - outer.Left, inner.Top - outer.Top, outer.Right - inner.Right, outer.Bottom - inner.Bottom)
        {
        }
    }
}
