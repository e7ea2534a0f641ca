// Stand-in for the trading platform's API: what a table asks of its rendering control: the modifier keys held, its
// cursor and tooltip, and a point of it on the screen.
using System.Drawing;
using TradingPlatform.BusinessLayer.Native;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IRenderingNativeControl
    {
        NativeModifierKeys ModifierKeys { get; }

        NativeCursors CursorNative { get; set; }

        string ToolTip { get; set; }

        Point PointToScreen(int x, int y);
    }
}
