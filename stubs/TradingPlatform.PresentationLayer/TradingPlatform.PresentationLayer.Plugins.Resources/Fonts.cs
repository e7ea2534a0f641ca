// Stand-in for the trading platform's API: the UI's fonts as the plug-ins' resources name them (the same fonts as
// TradingPlatform.BusinessLayer.Resources.Fonts).
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Plugins.Resources
{
    public static partial class Fonts
    {
        public static Font IconsFont10 => TradingPlatform.BusinessLayer.Resources.Fonts.IconsFont10;

        public static Font UbuntuBold10 => TradingPlatform.BusinessLayer.Resources.Fonts.UbuntuBold10;
    }
}
