// Stand-in for the trading platform's API: copying the values of like-named settings from one list into another (all
// but the names left out; a group's items are copied into the group's items when asked).
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public static partial class SettingItemExtensions
    {
        public static void UpdateValues(this IEnumerable<SettingItem> settings, IEnumerable<SettingItem> source, bool includeGroups = false, params string[] except)
        {
            if (settings == null || source == null)
                return;
            foreach (var item in settings.ToList())
            {
                var from = source.GetItemByName(item.Name);
                if (from == null || except.Contains(item.Name))
                    continue;
                if (includeGroups && item.Value is IList<SettingItem> items && from.Value is IList<SettingItem> fromItems)
                    items.UpdateValues(fromItems, true, except);
                else
                    item.Value = from.Value;
            }
        }
    }
}
