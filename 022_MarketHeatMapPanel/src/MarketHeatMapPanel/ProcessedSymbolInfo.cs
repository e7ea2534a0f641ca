/*
 * Holds a list of requested symbols, a single live symbol and an integer index, each settable only
 * inside the assembly.
 */
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace MarketHeatMapPanel
{
    class ProcessedSymbolInfo
    {
        public IList<Symbol> RequestedSymbols
        {
            get;
            internal set;
        }

        public Symbol LiveSymbol
        {
            get;
            internal set;
        }

        public int SymbolIndex
        {
            get;
            internal set;
        }
    }
}
