// Stand-in for the trading platform's API: the names of the icon font's glyphs that toolbar buttons show.
namespace TradingPlatform.PresentationLayer.Plugins.Resources.Icons.enums
{
    public static class Glyph
    {
        public const string iconfont_TargetMouseTrading = nameof(iconfont_TargetMouseTrading);
        public const string iconfont_BoardKeys = nameof(iconfont_BoardKeys);
        public const string iconfont_Panel = nameof(iconfont_Panel);
        public const string iconfont_Connected = nameof(iconfont_Connected);
    }
}
