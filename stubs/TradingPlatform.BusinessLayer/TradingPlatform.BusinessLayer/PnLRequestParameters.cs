// Stand-in for the trading platform's API: what a vendor's CalculatePnL gets.

namespace TradingPlatform.BusinessLayer
{
    public partial class PnLRequestParameters : RequestParameters
    {
        public string PositionId { get; set; }
        public Symbol Symbol { get; set; }
        public Side Side { get; set; }
        public double OpenPrice { get; set; }
        public double Quantity { get; set; }
    }
}
