// Stand-in for the trading platform's API: whether a rule allows an operation on a symbol's data: the data of a symbol
// that no connection gives (or no symbol) is the user's own; a connection's symbol follows the connection being up.
namespace TradingPlatform.BusinessLayer
{
    public partial class RulesManager
    {
        public RuleResult IsAllowed(string rule, Symbol symbol) =>
            new RuleResult(symbol?.Connection == null || symbol.Connection.Connected ? TradingOperationStatus.Allowed : TradingOperationStatus.NotAllowed);
    }
}
