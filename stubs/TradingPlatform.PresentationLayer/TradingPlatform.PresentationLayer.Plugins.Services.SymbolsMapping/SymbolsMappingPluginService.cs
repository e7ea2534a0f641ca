// Stand-in for the trading platform's API: the plug-in service that hands a symbol mapping change to its plug-in (the
// platform calls SymbolsMapped with the symbols whose mapping the user changed).
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.Services.SymbolsMapping
{
    public partial class SymbolsMappingPluginService : IPluginService
    {
        private IPlugin plugin;

        public void Initialize(IPlugin plugin) => this.plugin = plugin;

        public void SymbolsMapped(params Symbol[] symbols) => (this.plugin as ISymbolsMappingDependency)?.UpdateSymbols(symbols);
    }
}
