// Stand-in for the trading platform's API: whether a rule allows an operation on a symbol of a connection (the
// connection is up, and its first account that the symbol trades with passes the rule).
namespace TradingPlatform.BusinessLayer
{
    public partial class RulesManager
    {
        public bool IsAllowedBySymbol(Symbol symbol, string rule) =>
            symbol?.Connection != null && this.IsAllowed(rule, symbol.GetDefaultAccount(), symbol).Status == TradingOperationStatus.Allowed;
    }
}
