// Stand-in for the trading platform's API: a symbol's short description (search results, future contracts).
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class MessageSymbolInfo : Message
    {
        public MessageSymbolInfo(string id) => this.Id = id;

        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Root { get; set; }
        public string ExchangeId { get; set; }
        public SymbolType SymbolType { get; set; }
    }
}
