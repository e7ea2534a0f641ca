// Stand-in for the trading platform's API: settings with their groups expanded (each item of a group on its own,
// remembering its group), and an expanded item put back into its groups (each group holding just that item), as a
// settings setter reads it.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public static partial class SettingItemExtensions
    {
        public static IEnumerable<SettingItem> ExpandGroups(this IEnumerable<SettingItem> settings)
        {
            foreach (var item in settings)
            {
                if (item is not SettingItemGroup group || group.Items == null)
                {
                    yield return item;
                    continue;
                }
                foreach (var child in group.Items)
                {
                    child.ParentGroup = group;
                    foreach (var expanded in new[] { child }.ExpandGroups())
                        yield return expanded;
                }
            }
        }

        public static SettingItem RestoreGroupsNesting(this SettingItem item)
        {
            for (var group = item.ParentGroup; group != null; group = group.ParentGroup)
                item = new SettingItemGroup(group.Name, new List<SettingItem> { item }) { ParentGroup = null };
            return item;
        }
    }
}
