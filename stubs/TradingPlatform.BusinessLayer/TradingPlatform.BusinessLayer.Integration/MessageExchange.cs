// Stand-in for the trading platform's API: an exchange a vendor offers.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class MessageExchange : Message
    {
        public string Id { get; set; }
        public string ExchangeName { get; set; }
    }
}
