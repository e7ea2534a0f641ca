// Stand-in for the trading platform's API: the UI fonts that the DOM surface's renderers draw with (the same fonts as
// TradingPlatform.BusinessLayer.Resources.Fonts).
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Plugins.Resources
{
    public static partial class Fonts
    {
        public static Font RobotoRegular => TradingPlatform.BusinessLayer.Resources.Fonts.Regular9F;

        public static Font Regular9F => TradingPlatform.BusinessLayer.Resources.Fonts.Regular9F;
    }
}
