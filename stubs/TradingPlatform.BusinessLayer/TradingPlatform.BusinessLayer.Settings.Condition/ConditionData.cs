// Stand-in for the trading platform's API: a condition that a user builds in the settings: groups of items, the groups
// joined by OR, the items of a group by AND.
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer.Settings.Condition
{
    public partial class ConditionData
    {
        public ConditionData()
        {
        }

        /// <summary>A copy with its own groups and items (the operands are shared).</summary>
        public ConditionData(ConditionData other) => this.ConditionGroups = other?.ConditionGroups.Select(g => new ConditionSet(g)).ToList() ?? new List<ConditionSet>();

        public List<ConditionSet> ConditionGroups { get; set; } = new List<ConditionSet>();
    }
}
