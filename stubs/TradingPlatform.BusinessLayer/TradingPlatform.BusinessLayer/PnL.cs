// Stand-in for the trading platform's API: a position's profit and loss.

namespace TradingPlatform.BusinessLayer
{
    public partial class PnL
    {
        public PnLItem GrossPnL { get; set; }
        public PnLItem NetPnL { get; set; }
    }
}
