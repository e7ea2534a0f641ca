// Stand-in for the trading platform's API: whether a trading rule allows an operation for an account and a symbol.
// Here the rules follow the order types that the connection offers: SL/TP need a stop or limit type that may close
// (OrderTypeUsage.CloseOrder), trailing needs a trailing type; an order type of another connection is not allowed.
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class RulesManager
    {
        public RuleResult IsAllowed(string rule, Account account, Symbol symbol, OrderType orderType = null)
        {
            var connection = symbol?.Connection;
            bool allowed = connection != null && account != null && account.ConnectionId == connection.Id &&
                (orderType == null || connection.OrderTypes.Contains(orderType)) &&
                connection.OrderTypes.Any(t => (t.Usage & OrderTypeUsage.CloseOrder) != 0 && rule switch
                {
                    Messages.RULE_SETTINGS_SLTP => t.Behavior != OrderTypeBehavior.Market,
                    Messages.RULE_SETTINGS_TRAILING => t.Behavior is OrderTypeBehavior.TrailingStop,
                    _ => true,
                });
            return new RuleResult(allowed ? TradingOperationStatus.Allowed : TradingOperationStatus.NotAllowed);
        }
    }
}
