// Stand-in for the trading platform's API: a group of setting items placed at a sort index.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemGroup
    {
        public SettingItemGroup(string name, IList<SettingItem> items, int sortIndex)
            : this(name, items) => this.SortIndex = sortIndex;
    }
}
