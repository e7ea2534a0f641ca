// Stand-in for the trading platform's API: a relation that shows the dependent item only while its parents hold one of the given values.
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public class SettingItemRelationVisibility : SettingItemRelation
    {
        public SettingItemRelationVisibility(string parentItemName, params object[] values)
            : this(new Dictionary<string, IEnumerable<object>> { [parentItemName] = values })
        {
        }

        public SettingItemRelationVisibility(Dictionary<string, IEnumerable<object>> dependencies)
            : base(dependencies, null)
        {
            this.Handler = this.UpdateVisibility;
        }

        private bool UpdateVisibility(SettingItemRelationParameters parameters)
        {
            var matches = parameters.RelationValuesByParentItem.Select(p => p.Value == null || p.Value.Any(v => object.Equals(v, p.Key.Value))).ToList();
            bool visible = this.MultipleRelationCondition == MultipleRelationCondition.And ? matches.All(m => m) : matches.Any(m => m);
            if (parameters.DependentItem.Visible == visible)
                return false;
            parameters.DependentItem.Visible = visible;
            return true;
        }
    }
}
