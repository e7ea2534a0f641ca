// Stand-in for the trading platform's API: the control's cursor and where its points are on the screen (the control
// sits at the window's position).
using System.Drawing;
using TradingPlatform.BusinessLayer.Native;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class RenderingNativeControl
    {
        public NativeCursors CursorNative { get; set; } = NativeCursors.Default;

        /// <summary>Where the control is on the screen.</summary>
        public Point ScreenLocation { get; set; }

        public Point PointToScreen(int x, int y) => new Point(this.ScreenLocation.X + x, this.ScreenLocation.Y + y);
    }
}
