/*
 * Declares a cloneable, customizable mapper that holds symbol maps keyed by
 * SymbolComplexIdentifier and resolves a parent symbol id to a Symbol with the Try pattern.
 */
using System;
using System.Collections.Generic;
using LocalCopyTradingPanel.Models;
using TradingPlatform.BusinessLayer;

namespace LocalCopyTradingPanel.BusinessLayer.SymbolsMapping
{
    public interface ICopyTradingSymbolsMapper : ICustomizable, ICloneable
    {
        LocalCopySymbolMap[] Maps { get; }
        void SetSymbolsMap(IDictionary<SymbolComplexIdentifier, LocalCopySymbolMap> map);
        bool TryGetMappedSymbol(SymbolComplexIdentifier parentSymbolId, out Symbol symbol);
        void UpdateMaps();
    }
}
