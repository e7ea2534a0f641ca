// Stand-in for the trading platform's API: the order types that a connection's vendor offers.
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class ConnectionBusinessObjects
    {
        public OrderType[] OrderTypes => this.connection.OrderTypes.ToArray();
    }
}
