// Stand-in for the trading platform's API: the mouse as a window sees it (its position on the screen).
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeMouse
    {
        public Point Position { get; set; }
    }
}
