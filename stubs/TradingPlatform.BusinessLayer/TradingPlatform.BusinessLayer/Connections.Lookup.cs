// Stand-in for the trading platform's API: a connection by its id (null when there is none).
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Connections
    {
        public Connection this[string connectionId] => this.All.FirstOrDefault(c => c.Id == connectionId);
    }
}
