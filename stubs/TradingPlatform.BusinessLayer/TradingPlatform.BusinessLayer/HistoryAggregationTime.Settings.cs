// Stand-in for the trading platform's API: time bars' parameter as a setting (its period), which a time-frame picker
// or a history request screen shows and sets.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryAggregationTime
    {
        public override IList<SettingItem> Settings
        {
            get => new List<SettingItem> { new SettingItemPeriod(nameof(this.Period), this.Period) };
            set
            {
                if (value?.GetItemByName(nameof(this.Period))?.Value is Period period)
                    this.Period = period;
            }
        }
    }
}
