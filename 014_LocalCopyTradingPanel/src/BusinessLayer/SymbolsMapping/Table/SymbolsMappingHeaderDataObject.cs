/*
 * A table row object that holds a symbols mapper and a flag telling whether the row stands for the
 * parent side; both are set only at initialization.
 */
using LocalCopyTradingPanel.Models;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.Table.Abstractions;

namespace LocalCopyTradingPanel.BusinessLayer.SymbolsMapping.Table;

public class SymbolsMappingHeaderDataObject : ITableDataObject
{
    public ICopyTradingSymbolsMapper CopyTradingSymbolsMapper
    {
        get;
        init;
    }
    public bool IsParent
    {
        get;
        init;
    }
}
