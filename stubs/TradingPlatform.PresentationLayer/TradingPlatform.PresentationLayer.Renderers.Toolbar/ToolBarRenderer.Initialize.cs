// Stand-in for the trading platform's API: preparing a toolbar to draw (its canvas takes the control's size).
namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRenderer
    {
        public void Initialize() => this.OnResize();
    }
}
