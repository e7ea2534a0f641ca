// Stand-in for the trading platform's API: the trades history of a connection, returned once its vendor has answered.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public IList<Trade> GetTrades(TradesHistoryRequestParameters parameters, string connectionId)
        {
            IList<Trade> result = new List<Trade>();
            this.GetTrades(parameters, (trades, _) => result = trades, connectionId);
            return result;
        }
    }
}
