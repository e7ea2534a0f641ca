// Stand-in for the trading platform's API: the contracts a futures symbol can roll over to: those of its root on its
// connection, by expiration (none for a symbol that doesn't roll over).
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public List<Symbol> GetSymbolsForRollover(Symbol symbol)
        {
            if (symbol == null || !symbol.IsAllowedForRollover())
                return null;
            return this.Symbols.Where(s => s.Connection == symbol.Connection && s.SymbolType == symbol.SymbolType && s.Root == symbol.Root)
                .OrderBy(s => s.ExpirationDate).ToList();
        }
    }
}
