// Stand-in for the trading platform's API: a toolbar item let go (its click handlers dropped).
namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRendererBaseItem
    {
        public void Dispose() => this.OnMouseClick = null;
    }
}
