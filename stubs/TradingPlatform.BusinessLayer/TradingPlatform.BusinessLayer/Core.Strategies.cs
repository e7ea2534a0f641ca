// Stand-in for the trading platform's API: the core's indicators and symbol look-up for strategies.
namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public IndicatorsManager Indicators { get; } = new IndicatorsManager();

        /// <summary>The symbol that the info names, on its connection.</summary>
        public Symbol GetSymbol(SymbolInfo info) =>
            info == null ? null : System.Linq.Enumerable.FirstOrDefault(this.Connections.All, c => c.Id == info.ConnectionId)?.GetSymbol(info.Id);
    }
}
