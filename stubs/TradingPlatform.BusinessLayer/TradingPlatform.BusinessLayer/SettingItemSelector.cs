// Stand-in for the trading platform's API: a setting that picks one of its items, plain texts that are not localized;
// its value is the picked text.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemSelector : SettingItem
    {
        public SettingItemSelector(string name, object value, IEnumerable<string> items, int sortIndex = 0) : base(name, value)
        {
            this.Items = items;
            this.SortIndex = sortIndex;
        }

        protected SettingItemSelector(string name, int sortIndex) : base(name, null) => this.SortIndex = sortIndex;

        public IEnumerable<string> Items { get; set; }
    }
}
