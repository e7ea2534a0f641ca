// Stand-in for the trading platform's API: tells that an order left the working orders.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class MessageCloseOrder : Message
    {
        public string OrderId { get; set; }
    }
}
