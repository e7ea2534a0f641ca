// Stand-in for the trading platform's API: a plug-in that shows symbols and is told when the user's symbol mapping
// changes them.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.Services.SymbolsMapping
{
    public partial interface ISymbolsMappingDependency
    {
        void UpdateSymbols(params Symbol[] symbols);
    }
}
