// Stand-in for the trading platform's API: glyphs of the renderers' icon font.
namespace TradingPlatform.PresentationLayer.Renderers
{
    public static partial class Constants
    {
        public const string FontRightArrow = "\u25B6";
        public const string FontDownArrow = "\u25BC";
        public const string FontBrackets1Left2 = " (";
        public const string FontBracketsRight = ")";
    }
}
