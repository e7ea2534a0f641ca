// Stand-in for the trading platform's API: the futures contracts of a request (its root on its connection, of its
// exchange and underlier when given).
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public IList<Symbol> GetFutureContracts(GetFutureContractsRequestParameters parameters) =>
            this.Connections[parameters.ConnectionId] is Connection connection
                ? this.FutureContracts(connection, parameters.Root, s => s.Root == parameters.Root
                    && (parameters.ExchangeId == null || s.ExchangeId == parameters.ExchangeId)
                    && (string.IsNullOrEmpty(parameters.UnderlierId) || s.UnderlierId == parameters.UnderlierId))
                : new List<Symbol>();
    }
}
