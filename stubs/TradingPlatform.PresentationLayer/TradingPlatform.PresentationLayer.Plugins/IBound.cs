// Stand-in for the trading platform's API: something with a size on the screen (a window).
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IBound
    {
        Size Size { get; set; }
    }
}
