// Stand-in for the trading platform's API: the option series of an underlier and the strikes of a serie, from the option
// symbols that the connection's vendor sent (each names its underlier and its serie).
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public IList<OptionSerie> GetOptionSeries(GetOptionSeriesRequestParameters parameters) =>
            this.Symbols.Where(s => s.ConnectionId == parameters.ConnectionId && s.UnderlierId == parameters.UnderlierId && s.OptionSerie != null
                    && (parameters.ExchangeId == null || s.ExchangeId == parameters.ExchangeId))
                .GroupBy(s => s.OptionSerie.Id).Select(g => g.First().OptionSerie).ToList();

        public IList<Symbol> GetStrikes(OptionSerie serie) =>
            this.Symbols.Where(s => s.OptionSerie?.Id == serie.Id && s.UnderlierId == serie.UnderlierId).ToList();
    }
}
