// Stand-in for the trading platform's API: a setting that picks one of its items; its value is the picked SelectItem.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemSelectorLocalized : SettingItemSelector
    {
        public SettingItemSelectorLocalized(string name, object value, IList<SelectItem> items, int sortIndex = 0) : base(name, value, items, sortIndex)
        { }
    }
}
