// Stand-in for the trading platform's API: an open position found by its id (on a connection, when one is named).
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public Position GetPositionById(string positionId, string connectionId = null) =>
            this.Positions.FirstOrDefault(p => p.Id == positionId && (connectionId == null || p.ConnectionId == connectionId));
    }
}
