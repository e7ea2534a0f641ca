// Stand-in for the trading platform's API: a drop-down item for a setting selector's item (its value as it is kept).
using System;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class ComboItem
    {
        public ComboItem(string text, object value)
            : this(text, value as IComparable)
        {
        }
    }
}
