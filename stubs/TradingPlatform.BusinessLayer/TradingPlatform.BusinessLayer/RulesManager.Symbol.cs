// Stand-in for the trading platform's API: whether a rule allows an operation on a symbol (for any account).
namespace TradingPlatform.BusinessLayer
{
    public partial class RulesManager
    {
        public RuleResult IsAllowed(string rule, Symbol symbol) => this.IsAllowed(rule, null, symbol);
    }
}
