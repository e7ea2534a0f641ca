// Stand-in for the trading platform's API: a request to close (part of) a position.

namespace TradingPlatform.BusinessLayer
{
    public partial class ClosePositionRequestParameters : TradingRequestParameters
    {
        public Position Position { get; set; }
        public double CloseQuantity { get; set; }
    }
}
