// Stand-in for the trading platform's API: whether a symbol may be bought or sold: only on a connected connection.
namespace TradingPlatform.BusinessLayer
{
    public partial class RulesManager
    {
        public RuleResult IsAllowed(TradingOperation operation, Symbol symbol) =>
            new RuleResult(symbol?.Connection?.Connected == true ? TradingOperationStatus.Allowed : TradingOperationStatus.Disallowed);
    }
}
