// Stand-in for the trading platform's API: a point of a renderer in screen coordinates (its control's place on the screen).
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers
{
    public abstract partial class Renderer
    {
        public Point PointToScreen(int x, int y) => this.NativeControl?.PointToScreen(x, y) ?? new Point(x, y);
    }
}
