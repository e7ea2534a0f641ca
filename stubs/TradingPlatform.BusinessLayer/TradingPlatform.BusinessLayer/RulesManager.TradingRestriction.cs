// Stand-in for the trading platform's API: whether a trading restriction rule stands between an account and a symbol:
// None when the account trades on the symbol's connection, NotAllowed otherwise.
namespace TradingPlatform.BusinessLayer
{
    public partial class RulesManager
    {
        public RuleResult IsAllowedByTradingRestrictionRule(Account account, Symbol symbol) =>
            new RuleResult(account != null && symbol != null && account.ConnectionId == symbol.ConnectionId ? TradingOperationStatus.None : TradingOperationStatus.NotAllowed);
    }
}
