// Stand-in for the trading platform's API: a group made of items of one kind (e.g. a list of account items).
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemGroup
    {
        public SettingItemGroup(string name, IEnumerable<SettingItem> items) : this(name, items.ToList()) { }
    }
}
