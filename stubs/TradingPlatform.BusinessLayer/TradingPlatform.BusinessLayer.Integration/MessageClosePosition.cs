// Stand-in for the trading platform's API: tells that a position was closed.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class MessageClosePosition : Message
    {
        public string PositionId { get; set; }
    }
}
