// Stand-in for the trading platform's API: the UI's small fonts (the chart's info window).
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Plugins.Resources
{
    public static partial class Fonts
    {
        public static Font UbuntuMedium8 => TradingPlatform.BusinessLayer.Resources.Fonts.UbuntuMedium8;
        public static Font UbuntuBold8 => TradingPlatform.BusinessLayer.Resources.Fonts.UbuntuBold8;
    }
}
