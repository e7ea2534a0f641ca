// Stand-in for the trading platform's API: a selector of texts (each item's text is its value).
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemSelector
    {
        public SettingItemSelector(string name, string value, IList<string> items)
            : this(name, value, items.Select(i => new SelectItem(i, i)).ToList())
        {
        }
    }
}
