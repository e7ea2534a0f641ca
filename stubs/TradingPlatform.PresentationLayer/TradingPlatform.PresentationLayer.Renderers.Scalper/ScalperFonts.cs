// Stand-in for the trading platform's API: the fonts of the scalper's ladder.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Scalper
{
    public static class ScalperFonts
    {
        public static Font MainTextFont => Resources.Fonts.Regular9F;
    }
}
