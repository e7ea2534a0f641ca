// Stand-in for the trading platform's API: copying the values of like-named settings from one list into another,
// adding none that the list lacks.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public static partial class SettingItemExtensions
    {
        public static void UpdateValues(this IEnumerable<SettingItem> settings, IEnumerable<SettingItem> values) => settings.UpdateValues(values, false);
    }
}
