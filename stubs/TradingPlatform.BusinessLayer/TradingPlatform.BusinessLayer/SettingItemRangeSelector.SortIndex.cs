// Stand-in for the trading platform's API: a date range setting at its place in the settings.
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemRangeSelector
    {
        public SettingItemRangeSelector(string name, DateTimeRange value, int sortIndex)
            : this(name, value) => this.SortIndex = sortIndex;
    }
}
