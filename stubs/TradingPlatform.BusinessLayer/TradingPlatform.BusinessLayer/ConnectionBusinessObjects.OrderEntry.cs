// Stand-in for the trading platform's API: the order types that a connection's vendor offers.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class ConnectionBusinessObjects
    {
        public IList<OrderType> OrderTypes => this.connection.OrderTypes;
    }
}
