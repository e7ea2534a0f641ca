// Stand-in for the trading platform's API: the user's symbol lists as a collection (how many there are).
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public IReadOnlyCollection<SymbolList> SymbolListManager => this.SymbolList;
    }
}
