// Stand-in for the trading platform's API: the connection whose symbols a search looks through.
namespace TradingPlatform.BusinessLayer
{
    public partial class SearchSymbolsRequestParameters
    {
        public string ConnectionId { get; set; }
    }
}
