// Stand-in for the trading platform's API: the fonts of the chart's trading tools' group plates.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Plugins.Resources
{
    public static partial class Fonts
    {
        public static Font UbuntuRegular11 { get; } = new Font(FontFamily.GenericSansSerif, 11f);

        public static Font IconsFont12 { get; } = new Font(FontFamily.GenericSansSerif, 12f);
    }
}
