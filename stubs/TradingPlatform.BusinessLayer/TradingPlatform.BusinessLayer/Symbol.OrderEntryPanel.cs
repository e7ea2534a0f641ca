// Stand-in for the trading platform's API: what an order entry asks of a symbol: the order types that it allows for a
// use (all when no use is given), whether an account may trade it (same connection, connected, account not locked),
// and the margin that an order would take (given only where the connection computes margins; none here does).
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        public List<OrderType> GetAlowedOrderTypes(OrderTypeUsage? usage) =>
            this.Connection?.OrderTypes.Where(t => usage == null || (t.Usage & usage.Value) != 0).ToList();

        public bool IsTradingAllowed(Account account) =>
            account != null && this.Connection != null && this.Connection.Connected && account.ConnectionId == this.ConnectionId && !account.IsLocked();

        public MarginInfo GetMarginInfo(OrderRequestParameters parameters) => this.Connection?.Vendor?.GetMarginInfo(parameters);
    }
}
