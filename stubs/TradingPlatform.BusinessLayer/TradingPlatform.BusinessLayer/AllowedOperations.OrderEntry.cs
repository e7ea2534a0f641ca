// Stand-in for the trading platform's API: what the order entry's quick buttons may do with the symbol and account's
// working orders and positions.
namespace TradingPlatform.BusinessLayer
{
    public partial class AllowedOperations
    {
        public bool AllowReversePosition { get; set; }
        public bool EnableBreakEven { get; set; }
        public bool EnableCancelBuy { get; set; }
        public bool EnableCancelSell { get; set; }
        public bool EnableCancelLimits { get; set; }
        public bool EnableCancelStops { get; set; }
        public bool EnableFlatten { get; set; }
        public bool HaveOpenOrders { get; set; }
        public bool HaveOpenPositions { get; set; }
        public bool IsTradingAllowed { get; set; }
    }
}
