// Stand-in for the trading platform's API: a toolbar is drawn once it is initialized.
namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRenderer
    {
        public void Initialize() => this.BGisDirty();
    }
}
