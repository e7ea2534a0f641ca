// Stand-in for the trading platform's API: the icon font at the toolbars' glyph size.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Plugins.Resources
{
    public static partial class Fonts
    {
        public static Font IconsFont16 => TradingPlatform.BusinessLayer.Resources.Fonts.IconsFont16;
    }
}
