// Stand-in for the trading platform's API: what the trades panel shows of a trade beside its fill: the type of the order
// it filled, the position it changed and its comment.
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public partial class Trade
    {
        public string OrderTypeId { get; private set; }
        public string PositionId { get; private set; }
        public string Comment { get; private set; }

        private void CopyDetails(MessageTrade message)
        {
            this.OrderTypeId = message.OrderTypeId;
            this.PositionId = message.PositionId;
            this.Comment = message.Comment;
        }
    }
}
