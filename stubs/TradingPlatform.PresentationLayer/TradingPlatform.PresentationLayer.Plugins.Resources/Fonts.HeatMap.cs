// Stand-in for the trading platform's API: more of the UI's fonts, from small to large (heat map cells pick the size
// that fits).
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Plugins.Resources
{
    public static partial class Fonts
    {
        public static Font UbuntuMedium7 { get; } = new Font(FontFamily.GenericSansSerif, 7f);
        public static Font UbuntuMedium10 => TradingPlatform.BusinessLayer.Resources.Fonts.UbuntuMedium10;
        public static Font UbuntuMedium12 { get; } = new Font(FontFamily.GenericSansSerif, 12f);
        public static Font UbuntuMedium18 { get; } = new Font(FontFamily.GenericSansSerif, 18f);
        public static Font UbuntuBold17 => TradingPlatform.BusinessLayer.Resources.Fonts.UbuntuBold17;
    }
}
