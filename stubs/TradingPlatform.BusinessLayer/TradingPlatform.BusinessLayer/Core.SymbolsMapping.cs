// Stand-in for the trading platform's API: the user's symbol maps.
namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public SymbolsMappingManager SymbolsMapping { get; } = new SymbolsMappingManager();
    }
}
