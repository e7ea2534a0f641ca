// Stand-in for the trading platform's API: the symbol map that was added, changed or deleted.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class SymbolsMappingEventArgs : EventArgs
    {
        public SymbolsMappingEventArgs(SymbolMap symbolMap) => this.SymbolMap = symbolMap;

        public SymbolMap SymbolMap { get; }
    }
}
