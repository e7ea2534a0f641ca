// Stand-in for the trading platform's API: settings are equal when their names are.
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.BusinessLayer.Utils.EqualityComparers
{
    public partial class SettingItemNameEqualityComparer : IEqualityComparer<SettingItem>
    {
        public bool Equals(SettingItem x, SettingItem y) => x?.Name == y?.Name;

        public int GetHashCode(SettingItem obj) => obj?.Name?.GetHashCode() ?? 0;
    }
}
