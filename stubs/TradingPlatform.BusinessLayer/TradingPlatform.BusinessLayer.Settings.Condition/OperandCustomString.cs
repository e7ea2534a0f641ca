// Stand-in for the trading platform's API: a text that the user entered in a condition.
namespace TradingPlatform.BusinessLayer.Settings.Condition
{
    public partial class OperandCustomString : ConditionOperandBase
    {
        public OperandCustomString(string value) : base(ConditionOperandBaseType.STRING) => this.Value = value;

        public string Value { get; set; }

        public override string ToString() => this.Value;
    }
}
