// Stand-in for the trading platform's API: a setting that holds a date range.
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemRangeSelector : SettingItem
    {
        public SettingItemRangeSelector(string name, DateTimeRange value)
            : base(name, value)
        {
        }
    }
}
