// Stand-in for the trading platform's API: shows a setting only while another setting has one of the given values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public class SettingItemRelationVisibility : SettingItemRelation
    {
        public SettingItemRelationVisibility(string parentName, params object[] values)
            : base(new Dictionary<string, IEnumerable<object>> { [parentName] = values })
        {
            this.RelationDelegate = p => values.Any(v => object.Equals(v, p.ChangedItem.Value));
        }
    }
}
