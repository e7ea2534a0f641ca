// Stand-in for the trading platform's API: a toolbar button with an image that can stay pressed (checked).
namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRendererImageButtonItem : ToolBarRendererButtonItem
    {
        public bool Checked { get; set; }

        public override string ToString() => base.ToString() + (this.Checked ? " checked" : string.Empty);
    }
}
