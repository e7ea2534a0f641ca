// Stand-in for the trading platform's API: the operands that a condition setting offers, under the name that its
// editor reads.
using System.Collections.Generic;
using TradingPlatform.BusinessLayer.Settings.Condition;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemCondition
    {
        public List<ConditionOperandBase> AvailableOperands => this.Operands;
    }
}
