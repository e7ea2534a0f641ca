// Stand-in for the trading platform's API: finds a symbol again by the connection and id it was created with.
namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public Symbol GetSymbol(GetSymbolRequestParameters parameters) => this.Connections[parameters.ConnectionId]?.GetSymbol(parameters.SymbolId);
    }
}
