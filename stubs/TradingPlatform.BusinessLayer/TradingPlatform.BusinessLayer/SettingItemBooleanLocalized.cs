// Stand-in for the trading platform's API: a group of on/off settings shown as one list of check boxes (its value is the
// list of its boolean items).
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemBooleanLocalized : SettingItem
    {
        public SettingItemBooleanLocalized(string name, List<SettingItem> items) : base(name, items)
        {
        }
    }
}
