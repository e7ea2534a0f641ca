// Stand-in for the trading platform's API: the symbol selector shows its symbol again (after the panel restored it).
namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRendererSymbolItem
    {
        public void Populate() => this.Text = this.currentSymbol?.Name;
    }
}
