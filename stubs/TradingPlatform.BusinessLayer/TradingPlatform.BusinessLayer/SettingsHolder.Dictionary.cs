// Stand-in for the trading platform's API: a settings holder read as a dictionary of its items by name.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingsHolder
    {
        public static explicit operator Dictionary<string, SettingItem>(SettingsHolder holder) => new Dictionary<string, SettingItem>(holder.items);
    }
}
