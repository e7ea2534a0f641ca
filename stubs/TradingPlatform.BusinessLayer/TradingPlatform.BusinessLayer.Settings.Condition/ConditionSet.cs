// Stand-in for the trading platform's API: one group of a condition, whose items must all hold.
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer.Settings.Condition
{
    public partial class ConditionSet
    {
        public ConditionSet()
        {
        }

        public ConditionSet(ConditionSet other) => this.ConditionItems = other.ConditionItems.Select(i => new ConditionItem(i.Operand1, i.ConditionType, i.Operand2)).ToList();

        public List<ConditionItem> ConditionItems { get; set; } = new List<ConditionItem>();
    }
}
