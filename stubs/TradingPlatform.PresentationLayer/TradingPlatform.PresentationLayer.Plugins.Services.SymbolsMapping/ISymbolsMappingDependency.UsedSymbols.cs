// Stand-in for the trading platform's API: the symbols that a plug-in depending on symbol mapping uses.
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.Services.SymbolsMapping
{
    public partial interface ISymbolsMappingDependency
    {
        IEnumerable<Symbol> GetUsedSymbols();
    }
}
