// Stand-in for the trading platform's API: a connection's orders history and how its trades history may be loaded.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Connection
    {
        public TradesHistoryMetadata TradesHistoryMetadata => this.Vendor?.GetTradesMetadata() ?? new TradesHistoryMetadata();

        public IList<OrderHistory> GetOrdersHistory(OrdersHistoryRequestParameters parameters) => Core.Instance.GetOrdersHistory(this, parameters);
    }
}
