// Stand-in for the trading platform's API: the UI framework's control defaults that chart settings start from.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public static partial class Control
    {
        public static Font DefaultFont => new Font(FontFamily.GenericSansSerif, 8.25f);
    }
}
