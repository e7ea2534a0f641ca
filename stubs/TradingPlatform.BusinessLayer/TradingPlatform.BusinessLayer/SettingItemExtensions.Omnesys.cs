// Stand-in for the trading platform's API: a setting's value by name, converted to the type asked for.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public static partial class SettingItemExtensions
    {
        public static T GetValue<T>(this IEnumerable<SettingItem> settings, string name) =>
            settings.TryGetValue(name, out T value) ? value : default;
    }
}
