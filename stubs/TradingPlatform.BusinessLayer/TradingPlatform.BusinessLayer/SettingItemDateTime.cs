// Stand-in for the trading platform's API: a setting that holds a date and time.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemDateTime : SettingItem
    {
        public SettingItemDateTime(string name, DateTime value = default) : base(name, value) { }
    }
}
