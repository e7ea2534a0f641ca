// Stand-in for the trading platform's API: puts the named settings of a list into a visual group.
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public static partial class SettingItemVisualGroupExtensions
    {
        public static void ApplyVisualGroup(this IEnumerable<SettingItem> settings, SettingItemVisualGroup visualGroup, params string[] names) =>
            settings.Where(s => names.Contains(s.Name)).ApplyVisualGroup(visualGroup);
    }
}
