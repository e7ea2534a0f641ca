// Stand-in for the trading platform's API: the exchanges and symbol types of the connections, and the futures and options
// chains of a symbol, built from the symbols that the connections loaded (futures contracts are asked of the vendor too).
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public Exchange[] Exchanges => this.Connections.All.Where(c => c.State == ConnectionState.Connected).SelectMany(c => c.Exchanges).ToArray();

        public IEnumerable<SymbolType> SymbolTypes => this.Connections.All.Where(c => c.State == ConnectionState.Connected).SelectMany(c => c.BusinessObjects.SymbolTypes).Distinct();

        /// <summary>The user's historical (custom-history) symbols.</summary>
        public List<HistoricalSymbol> HistoricalSymbols { get; } = new List<HistoricalSymbol>();

        public IList<Symbol> GetFutureContracts(Symbol underlier) =>
            this.FutureContracts(underlier.Connection, underlier.Root, s => s.UnderlierId == underlier.Id);

        public IList<Symbol> GetFutureContracts(string root, string exchangeId, string connectionId) =>
            this.Connections[connectionId] is Connection connection
                ? this.FutureContracts(connection, root, s => s.Root == root && (exchangeId == null || s.ExchangeId == exchangeId))
                : new List<Symbol>();

        /// <summary>The option series of the underlier's options (one per series).</summary>
        public IList<OptionSerie> GetOptionSeries(Symbol underlier) =>
            this.Symbols.Where(s => s.Connection == underlier.Connection && s.UnderlierId == underlier.Id && s.OptionSerie != null)
                .GroupBy(s => s.OptionSerie.Id).Select(g => g.First().OptionSerie).ToList();

        /// <summary>The options of the series.</summary>
        public IList<Symbol> GetStrikes(OptionSerie serie) =>
            this.Symbols.Where(s => s.OptionSerie?.Id == serie.Id && s.UnderlierId == serie.BuildMessage().UnderlierId).ToList();

        private IList<Symbol> FutureContracts(Connection connection, string root, System.Func<Symbol, bool> matches)
        {
            var asked = connection.Vendor?.GetFutureContracts(new GetFutureContractsRequestParameters { Root = root }) ?? new List<Integration.MessageSymbolInfo>();
            return asked.Select(m => connection.GetSymbol(m.Id)).Where(s => s != null)
                .Concat(this.Symbols.Where(s => s.Connection == connection && s.SymbolType == SymbolType.Futures && matches(s)))
                .Distinct().ToList();
        }
    }
}
