// Stand-in for the trading platform's API: a symbol asked of a given connection, which looks it up in its list and
// otherwise asks its vendor.
namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public Symbol GetSymbol(GetSymbolRequestParameters parameters, string connectionId, NonFixedListDownload download) => this.GetSymbol(parameters, connectionId);
    }
}
