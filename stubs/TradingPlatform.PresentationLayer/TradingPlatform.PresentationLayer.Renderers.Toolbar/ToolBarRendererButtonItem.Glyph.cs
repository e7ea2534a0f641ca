// Stand-in for the trading platform's API: a toolbar button drawn with a glyph (an icon font's name) or an image.
namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRendererButtonItem
    {
        public ToolBarRendererImageButtonItemMode Mode { get; set; }

        public string Glyph { get; set; }
    }
}
