// Stand-in for the trading platform's API: the working orders and open positions of a connection.
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class ConnectionBusinessObjects
    {
        public Order[] Orders => Core.Instance.Orders.Where(o => o.Connection == this.connection).ToArray();

        public Position[] Positions => Core.Instance.Positions.Where(p => p.Connection == this.connection).ToArray();
    }
}
