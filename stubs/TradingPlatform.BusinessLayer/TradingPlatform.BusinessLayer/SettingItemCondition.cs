// Stand-in for the trading platform's API: a setting whose value is a condition, built from the operands offered.
using System.Collections.Generic;
using TradingPlatform.BusinessLayer.Settings.Condition;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemCondition : SettingItem
    {
        public SettingItemCondition(string name, ConditionData value, List<ConditionOperandBase> operands, int sortIndex = 0) : base(name, value)
        {
            this.Operands = operands;
            this.SortIndex = sortIndex;
        }

        public List<ConditionOperandBase> Operands { get; }
    }
}
