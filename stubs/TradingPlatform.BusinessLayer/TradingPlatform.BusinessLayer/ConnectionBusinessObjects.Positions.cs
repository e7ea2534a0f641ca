// Stand-in for the trading platform's API: the positions of a connection.
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class ConnectionBusinessObjects
    {
        public Position[] Positions => Core.Instance.Positions.Where(p => p.Connection == this.connection).ToArray();
    }
}
