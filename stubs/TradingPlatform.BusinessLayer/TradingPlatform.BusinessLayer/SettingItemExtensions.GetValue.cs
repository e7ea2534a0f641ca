// Stand-in for the trading platform's API: the value of a named setting in a list, as T (default when there is none).
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public static partial class SettingItemExtensions
    {
        public static T GetValue<T>(this IEnumerable<SettingItem> settings, string name) => settings.TryGetValue(name, out T value) ? value : default;
    }
}
