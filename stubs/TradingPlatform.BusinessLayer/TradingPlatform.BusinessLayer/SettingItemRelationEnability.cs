// Stand-in for the trading platform's API: a setting enabled only while its parent setting holds one of the given values.
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemRelationEnability : SettingItemRelation
    {
        public SettingItemRelationEnability(string parentName, params object[] values)
            : base(new Dictionary<string, IEnumerable<object>> { [parentName] = values })
        {
            this.RelationDelegate = p => values.Any(v => object.Equals(v, p.ChangedItem.Value));
        }
    }
}
