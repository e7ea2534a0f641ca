// Stand-in for the trading platform's API: the value of the settings item at a path of group names.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public static partial class SettingItemExtensions
    {
        public static T GetValue<T>(this IEnumerable<SettingItem> settings, string[] path) =>
            settings.GetItemByPath(path) is SettingItem item ? item.GetValue<T>() : default;
    }
}
