// Stand-in for the trading platform's API: what a relation is evaluated with: the setting that changed (or all its parent settings with the values it reacts to) and the one that depends on it.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemRelationParameters
    {
        public SettingItem ChangedItem { get; set; }
        public SettingItem DependentItem { get; set; }
        public bool IsPopulating { get; set; }
        public Dictionary<SettingItem, IEnumerable<object>> RelationValuesByParentItem { get; set; } = new Dictionary<SettingItem, IEnumerable<object>>();
    }
}
