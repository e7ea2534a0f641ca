// Stand-in for the trading platform's API: a setting that holds a time zone.

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemTimeZone : SettingItem
    {
        public SettingItemTimeZone(string name, TimeZone value) : base(name, value) { }
    }
}
