// Stand-in for the trading platform's API: where a window's top-left corner is.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IBound
    {
        Point Position { get; set; }
    }
}
