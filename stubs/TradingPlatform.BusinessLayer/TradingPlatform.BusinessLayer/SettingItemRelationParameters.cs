// Stand-in for the trading platform's API: what a relation's handler gets: the parent items with the values it reacts to, and the dependent item.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public class SettingItemRelationParameters
    {
        public SettingItemRelationParameters(Dictionary<SettingItem, IEnumerable<object>> relationValuesByParentItem, SettingItem dependentItem)
        {
            this.RelationValuesByParentItem = relationValuesByParentItem;
            this.DependentItem = dependentItem;
        }

        public Dictionary<SettingItem, IEnumerable<object>> RelationValuesByParentItem { get; }

        public SettingItem DependentItem { get; }
    }
}
