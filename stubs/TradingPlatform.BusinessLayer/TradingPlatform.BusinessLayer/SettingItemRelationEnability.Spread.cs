// Stand-in for the trading platform's API: a setting enabled only while its parent settings hold one of their values:
// all of them with And, any with Or.
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemRelationEnability
    {
        public SettingItemRelationEnability(Dictionary<string, IEnumerable<object>> dependencies)
            : base(dependencies)
        {
            this.RelationDelegate = p =>
            {
                var matches = p.RelationValuesByParentItem.Select(pair => pair.Value == null || pair.Value.Any(v => Equals(v, pair.Key.Value)));
                return this.MultipleRelationCondition == MultipleRelationCondition.And ? matches.All(m => m) : matches.Any(m => m);
            };
        }
    }
}
