// Stand-in for the trading platform's API: a trading operation's rule asked by its kind (the rule named after it), or for a
// whole connection.
namespace TradingPlatform.BusinessLayer
{
    public partial class RulesManager
    {
        public RuleResult IsAllowed(RestrictionType restriction, Account account, Symbol symbol, OrderType orderType = null) =>
            this.IsAllowed(restriction.ToString(), account, symbol, orderType);

        /// <summary>A rule asked for a whole connection: its operations are allowed while it is connected.</summary>
        public RuleResult IsAllowed(string rule, string connectionId) =>
            new RuleResult(Core.Instance.Connections[connectionId]?.Connected == true ? TradingOperationStatus.Allowed : TradingOperationStatus.NotAllowed);
    }
}
