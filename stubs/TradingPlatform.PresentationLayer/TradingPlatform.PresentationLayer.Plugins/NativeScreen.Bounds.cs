// Stand-in for the trading platform's API: a screen's bounds (the stand-in's screens have no task bar: their working area).
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeScreen
    {
        public Rectangle Bounds => this.WorkingArea;
    }
}
