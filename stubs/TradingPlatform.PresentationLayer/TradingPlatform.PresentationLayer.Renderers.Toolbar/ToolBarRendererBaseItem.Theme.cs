// Stand-in for the trading platform's API: a toolbar item drawn again in the colours of the theme just chosen.
namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRendererBaseItem
    {
        public virtual void OnThemeChanged() => this.parentToolbar?.BGisDirty();
    }
}
