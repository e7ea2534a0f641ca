// Stand-in for the trading platform's API: the fee of a calculated PnL.
namespace TradingPlatform.BusinessLayer
{
    public partial class PnL
    {
        public PnLItem Fee { get; set; }
    }
}
