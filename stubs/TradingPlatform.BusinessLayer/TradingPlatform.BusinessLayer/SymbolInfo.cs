// Stand-in for the trading platform's API: what identifies a symbol (its id and connection), to find it again.

namespace TradingPlatform.BusinessLayer
{
    public class SymbolInfo
    {
        public string Id { get; set; }
        public string ConnectionId { get; set; }
        public string Name { get; set; }
    }
}
