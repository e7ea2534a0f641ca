// Stand-in for the trading platform's API: a symbol that the user picked in a condition.
namespace TradingPlatform.BusinessLayer.Settings.Condition
{
    public partial class OperandCustomSymbol : ConditionOperandBase
    {
        public OperandCustomSymbol(Symbol value) : base(ConditionOperandBaseType.SYMBOL) => this.Value = value;

        public Symbol Value { get; set; }

        public override string ToString() => this.Value?.ToString();
    }
}
