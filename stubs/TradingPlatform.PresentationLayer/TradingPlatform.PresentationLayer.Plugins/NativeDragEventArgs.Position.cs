// Stand-in for the trading platform's API: where the mouse is over the window during a drag, and what the drop would do.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeDragEventArgs
    {
        public Point MousePosition { get; set; }

        public NativeDragDropEffects Effects { get; set; } = NativeDragDropEffects.Move;
    }
}
