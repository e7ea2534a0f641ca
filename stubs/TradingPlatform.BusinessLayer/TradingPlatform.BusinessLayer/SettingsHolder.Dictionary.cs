// Stand-in for the trading platform's API: the settings by name as a dictionary.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingsHolder
    {
        public static implicit operator Dictionary<string, SettingItem>(SettingsHolder holder) => new Dictionary<string, SettingItem>(holder.items);
    }
}
