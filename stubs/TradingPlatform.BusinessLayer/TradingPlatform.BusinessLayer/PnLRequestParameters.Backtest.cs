// Stand-in for the trading platform's API: the account of a position whose PnL is asked, and the price it closes at.
namespace TradingPlatform.BusinessLayer
{
    public partial class PnLRequestParameters
    {
        public Account Account { get; set; }
        public double ClosePrice { get; set; } = double.NaN;
    }
}
