// Stand-in for the trading platform's API: whether a rule of the account's connection allows an operation.
namespace TradingPlatform.BusinessLayer
{
    public partial class RulesManager
    {
        public RuleResult IsAllowed(string rule, Account account) => this.IsAllowed(rule, account?.ConnectionId);
    }
}
