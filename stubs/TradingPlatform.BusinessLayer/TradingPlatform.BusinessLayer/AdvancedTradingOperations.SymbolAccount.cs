// Stand-in for the trading platform's API: cancelling the working orders of a symbol on one account.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class AdvancedTradingOperations
    {
        public IList<TradingOperationResult> CancelOrders(Symbol symbol, Account account, string sendingSource = null) =>
            CancelWhere(o => symbol != null && symbol.IsSameAs(o.Symbol) && o.Account == account, sendingSource);
    }
}
