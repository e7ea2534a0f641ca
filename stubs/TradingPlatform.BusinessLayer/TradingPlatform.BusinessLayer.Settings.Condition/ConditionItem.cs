// Stand-in for the trading platform's API: one item of a condition: an operand, a comparison and another operand.
namespace TradingPlatform.BusinessLayer.Settings.Condition
{
    public partial class ConditionItem
    {
        public ConditionItem(ConditionOperandBase operand1, TableConditionType conditionType, ConditionOperandBase operand2)
        {
            this.Operand1 = operand1;
            this.ConditionType = conditionType;
            this.Operand2 = operand2;
        }

        public ConditionOperandBase Operand1 { get; set; }
        public TableConditionType ConditionType { get; set; }
        public ConditionOperandBase Operand2 { get; set; }
    }
}
