// Stand-in for the trading platform's API: an aggregation as a history request screen offers it: its title (its name)
// and its parameters as settings.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public abstract partial class HistoryAggregation
    {
        public virtual string Title => this.Name;

        public virtual IList<SettingItem> Settings { get; set; } = new List<SettingItem>();
    }
}
