// Stand-in for the trading platform's API: an item whose value is its text.
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class ComboItem
    {
        public ComboItem(string text)
            : this(text, text)
        {
        }
    }
}
