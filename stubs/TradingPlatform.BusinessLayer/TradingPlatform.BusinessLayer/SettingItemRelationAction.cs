// Stand-in for the trading platform's API: a relation that runs a callback on the dependent setting when one of the
// settings it names changes (the callback of that setting).
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemRelationAction : SettingItemRelation
    {
        public SettingItemRelationAction(Dictionary<string, SettingItemRelationCallback> callbacks)
            : base(callbacks.ToDictionary(c => c.Key, c => (IEnumerable<object>)null))
        {
            this.RelationDelegate = p => !callbacks.TryGetValue(p.ChangedItem.Name, out var callback) || callback(p.ChangedItem, p.DependentItem);
        }
    }
}
