// Stand-in for the trading platform's API: the option series of an underlier asked by its ids (connection, underlier,
// exchange), as the underlier's series (Core.Derivatives.cs).
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public IList<OptionSerie> GetOptionSeries(GetOptionSeriesRequestParameters parameters) =>
            this.Connections[parameters.ConnectionId]?.GetSymbol(parameters.UnderlierId) is Symbol underlier
                ? this.GetOptionSeries(underlier).Where(serie => parameters.ExchangeId == null || serie.Exchange?.Id == parameters.ExchangeId).ToList()
                : new List<OptionSerie>();
    }
}
