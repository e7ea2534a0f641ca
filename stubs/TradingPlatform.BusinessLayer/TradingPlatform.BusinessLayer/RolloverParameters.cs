// Stand-in for the trading platform's API: which contract each symbol rolls over to.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class RolloverParameters
    {
        public Dictionary<Symbol, Symbol> SymbolsMap { get; set; } = new Dictionary<Symbol, Symbol>();
    }
}
