// Stand-in for the trading platform's API: a relation whose own handler updates the dependent setting from its parent settings, and how a relation on several parents combines them.
using System;
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemRelation
    {
        public SettingItemRelation(Dictionary<string, IEnumerable<object>> dependencies, SettingItemRelationDelegate handler)
            : this(dependencies) => this.RelationDelegate = handler == null ? null : handler.Invoke;

        public MultipleRelationCondition MultipleRelationCondition { get; set; }
    }
}
