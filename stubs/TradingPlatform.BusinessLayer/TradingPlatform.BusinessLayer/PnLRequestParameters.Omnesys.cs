// Stand-in for the trading platform's API: the account and the close price that a PnL is calculated for.
namespace TradingPlatform.BusinessLayer
{
    public partial class PnLRequestParameters
    {
        public Account Account { get; set; }
        public double ClosePrice { get; set; } = double.NaN;
    }
}
