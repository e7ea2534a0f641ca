// Stand-in for the trading platform's API: a group of settings; its value is the list of its items.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemGroup : SettingItem
    {
        public SettingItemGroup(string name, IList<SettingItem> items) : base(name, items)
        {
            foreach (var item in items ?? new List<SettingItem>())
                item.Group = this;
        }

        public IList<SettingItem> Items => this.Value as IList<SettingItem>;
    }
}
