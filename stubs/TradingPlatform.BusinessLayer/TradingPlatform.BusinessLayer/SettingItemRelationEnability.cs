// Stand-in for the trading platform's API: a setting is enabled only while the setting of that name has that value.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemRelationEnability : SettingItemRelation
    {
        public SettingItemRelationEnability(string name, object value)
            : base(new Dictionary<string, IEnumerable<object>> { [name] = new[] { value } },
                p => Equals(p.ChangedItem.Value, value))
        {
        }
    }
}
