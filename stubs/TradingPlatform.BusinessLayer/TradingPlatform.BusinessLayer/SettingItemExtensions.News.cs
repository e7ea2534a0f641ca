// Stand-in for the trading platform's API: a list of settings' items under a group's path, and a value set by name.
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public static partial class SettingItemExtensions
    {
        /// <summary>The items of the group at the path (none when there is no such group).</summary>
        public static IEnumerable<SettingItem> GetItemsByPath(this IEnumerable<SettingItem> settings, params string[] path)
            => (settings.GetItemByPath(path) as SettingItemGroup)?.Items ?? Enumerable.Empty<SettingItem>();

        /// <summary>Sets the value of the item with this name, where the list holds one; gives that item.</summary>
        public static SettingItem UpdateItemValue(this IEnumerable<SettingItem> settings, string name, object value)
        {
            var item = settings.GetItemByName(name);
            if (item != null)
                item.Value = value;
            return item;
        }
    }
}
