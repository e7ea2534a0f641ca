// Stand-in for the trading platform's API: a symbol asked of a given connection.
namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        /// <summary>The symbol of that connection (the request's own connection id aside).</summary>
        public Symbol GetSymbol(GetSymbolRequestParameters parameters, string connectionId) => this.Connections[connectionId]?.GetSymbol(parameters.SymbolId);
    }
}
