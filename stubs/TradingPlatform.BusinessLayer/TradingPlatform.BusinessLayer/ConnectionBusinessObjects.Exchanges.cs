// Stand-in for the trading platform's API: the exchanges of a connection and the symbol types it offers (those its vendor
// names and those of the symbols it loaded).
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace TradingPlatform.BusinessLayer
{
    public partial class ConnectionBusinessObjects
    {
        public Exchange[] Exchanges => this.connection.Exchanges;

        public IList<SymbolType> SymbolTypes =>
            (this.connection.Vendor?.GetSymbolTypes(CancellationToken.None)?.SymbolTypes ?? new SymbolType[0])
                .Concat(this.Symbols.Select(s => s.SymbolType)).Distinct().ToList();
    }
}
