// Stand-in for the trading platform's API: the font of the chart's icons.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Plugins.Resources
{
    public static partial class Fonts
    {
        public static Font ChartIconsFont12 { get; } = new Font(FontFamily.GenericSansSerif, 12f);
    }
}
