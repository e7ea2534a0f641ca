// Stand-in for the trading platform's API: a drop-down item for a setting selector's item value (an object).
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class ComboItem
    {
        public ComboItem(string text, object value)
            : this(text, (System.IComparable)value)
        {
        }
    }
}
