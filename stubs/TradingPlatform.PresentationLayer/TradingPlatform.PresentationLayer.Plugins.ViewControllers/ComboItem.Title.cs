// Stand-in for the trading platform's API: a drop-down item's title (its text).
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class ComboItem
    {
        public string Title => this.Text;
    }
}
