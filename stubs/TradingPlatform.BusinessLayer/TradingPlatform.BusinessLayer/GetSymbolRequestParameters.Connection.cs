// Stand-in for the trading platform's API: the connection that a symbol is looked up on.
namespace TradingPlatform.BusinessLayer
{
    public partial class GetSymbolRequestParameters
    {
        public string ConnectionId { get; set; }
    }
}
