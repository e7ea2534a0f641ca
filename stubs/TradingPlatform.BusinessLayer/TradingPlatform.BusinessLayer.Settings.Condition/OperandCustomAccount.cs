// Stand-in for the trading platform's API: an account that the user picked in a condition.
namespace TradingPlatform.BusinessLayer.Settings.Condition
{
    public partial class OperandCustomAccount : ConditionOperandBase
    {
        public OperandCustomAccount(Account value) : base(ConditionOperandBaseType.ACCOUNT) => this.Value = value;

        public Account Value { get; set; }

        public override string ToString() => this.Value?.ToString();
    }
}
