// Stand-in for the trading platform's API: a copy of a list of settings, each item copied.
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public static partial class SettingItemExtensions
    {
        public static IList<SettingItem> DeepCopy(this IEnumerable<SettingItem> settings) => settings?.Select(s => s.GetCopy()).ToList();
    }
}
