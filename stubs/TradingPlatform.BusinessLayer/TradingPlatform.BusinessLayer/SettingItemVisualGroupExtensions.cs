// Stand-in for the trading platform's API: puts a list of setting items into a visual group of a settings screen.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public static partial class SettingItemVisualGroupExtensions
    {
        public static void ApplyVisualGroup(this IEnumerable<SettingItem> settings, SettingItemVisualGroup visualGroup)
        {
            foreach (var item in settings)
                item.VisualGroup = visualGroup;
        }
    }
}
