// Stand-in for the trading platform's API: shows a setting only while another setting has one of the given values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemRelationVisibility : SettingItemRelation
    {
        public SettingItemRelationVisibility(string parentName, params object[] values)
            : base(new Dictionary<string, IEnumerable<object>> { [parentName] = values })
        {
            this.RelationDelegate = p => values.Any(v => object.Equals(v, p.ChangedItem.Value));
        }

        /// <summary>
        /// Shows the setting while its parents hold one of their values: all of them with And, any with Or.
        /// </summary>
        public SettingItemRelationVisibility(Dictionary<string, IEnumerable<object>> dependencies)
            : base(dependencies)
        {
            this.RelationDelegate = p =>
            {
                var matches = p.RelationValuesByParentItem.Select(pair => pair.Value == null || pair.Value.Any(v => object.Equals(v, pair.Key.Value)));
                return this.MultipleRelationCondition == MultipleRelationCondition.And ? matches.All(m => m) : matches.Any(m => m);
            };
        }
    }
}
