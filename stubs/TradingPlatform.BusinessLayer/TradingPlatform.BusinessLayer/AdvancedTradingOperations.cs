// Stand-in for the trading platform's API: trading operations on many orders and positions at once, done through Core's
// own order and position operations.
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class AdvancedTradingOperations
    {
        /// <summary>Cancels the account's working orders in the symbol and closes its positions in it.</summary>
        public IList<TradingOperationResult> Flatten(Symbol symbol, Account account, string sendingSource = null)
        {
            var results = new List<TradingOperationResult>();
            foreach (var order in Core.Instance.Orders.Where(o => o.Account == account && symbol.IsSameAs(o.Symbol)))
                results.Add(order.Cancel());
            foreach (var position in Core.Instance.Positions.Where(p => p.Account == account && symbol.IsSameAs(p.Symbol)))
                results.Add(position.Close());
            return results;
        }
    }
}
