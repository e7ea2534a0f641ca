// Stand-in for the trading platform's API: the mouse as a window sees it (where it is on the screen; the run playing the
// user moves it).
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeMouse
    {
        public Point Position { get; set; }
    }
}
