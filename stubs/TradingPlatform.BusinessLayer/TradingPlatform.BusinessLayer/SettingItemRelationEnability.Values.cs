// Stand-in for the trading platform's API: a setting is enabled only while the setting of that name has one of the values.
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemRelationEnability
    {
        public SettingItemRelationEnability(string name, object[] values)
            : base(new Dictionary<string, IEnumerable<object>> { [name] = values }, p => values.Any(v => Equals(p.ChangedItem.Value, v)))
        {
        }
    }
}
