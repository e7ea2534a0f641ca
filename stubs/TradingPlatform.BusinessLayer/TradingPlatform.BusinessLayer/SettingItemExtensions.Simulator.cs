// Stand-in for the trading platform's API: a list of settings: the item of a name, and adding several at once.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public static partial class SettingItemExtensions
    {
        public static bool TryGetItemByName(this IEnumerable<SettingItem> settings, string name, out SettingItem item)
        {
            item = settings.GetItemByName(name);
            return item != null;
        }

        public static void AddRange(this IList<SettingItem> settings, IEnumerable<SettingItem> items)
        {
            foreach (var item in items)
                settings.Add(item);
        }
    }
}
