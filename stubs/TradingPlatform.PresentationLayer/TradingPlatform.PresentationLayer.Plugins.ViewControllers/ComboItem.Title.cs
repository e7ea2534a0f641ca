// Stand-in for the trading platform's API: an item's title is the text it shows.
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class ComboItem
    {
        public string Title => this.Text;
    }
}
