// Stand-in for the trading platform's API: the items found by a path of names through groups.
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public static partial class SettingItemExtensions
    {
        /// <summary>Every item named by the path's last name, inside the groups named by the names before it.</summary>
        public static IEnumerable<SettingItem> GetItemsByPath(this IEnumerable<SettingItem> settings, params string[] path)
        {
            var items = settings ?? Enumerable.Empty<SettingItem>();
            for (int i = 0; i < path.Length - 1; i++)
                items = items.Where(s => s.Name == path[i]).SelectMany(s => s.Value as IEnumerable<SettingItem> ?? Enumerable.Empty<SettingItem>());
            return items.Where(s => path.Length == 0 || s.Name == path[^1]).ToList();
        }
    }
}
