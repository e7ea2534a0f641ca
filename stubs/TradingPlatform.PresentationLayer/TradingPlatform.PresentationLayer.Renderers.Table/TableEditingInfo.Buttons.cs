// Stand-in for the trading platform's API: a cell's button drawn as its glyph alone.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableEditingInfo
    {
        public bool OnlyImageForButton { get; set; }

        public string ButtonGlyph { get; set; }
    }
}
