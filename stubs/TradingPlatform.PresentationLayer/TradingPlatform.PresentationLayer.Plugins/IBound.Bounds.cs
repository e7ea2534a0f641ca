// Stand-in for the trading platform's API: where a window sits on the screen (its position and size).
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IBound
    {
        Rectangle Bounds { get; set; }
    }
}
