// Stand-in for the trading platform's API: settings compared by their names (the platform keeps it in its
// Settings.Comparers namespace, which here would hide the type names of the whole business layer).
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemNameComparer : IEqualityComparer<SettingItem>
    {
        public bool Equals(SettingItem x, SettingItem y) => x?.Name == y?.Name;

        public int GetHashCode(SettingItem obj) => obj?.Name?.GetHashCode() ?? 0;
    }
}
