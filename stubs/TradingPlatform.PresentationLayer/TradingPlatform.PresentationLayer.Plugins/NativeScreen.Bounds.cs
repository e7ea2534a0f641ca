// Stand-in for the trading platform's API: a screen's whole area (the stand-in's screens have no task bar: the working
// area).
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeScreen
    {
        public Rectangle Bounds => this.WorkingArea;
    }
}
