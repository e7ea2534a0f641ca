// Stand-in for the trading platform's API: the share of the order's quantity that a stop loss or take profit covers.
namespace TradingPlatform.BusinessLayer
{
    public partial class SlTpHolder
    {
        public double QuantityPercentage { get; set; } = double.NaN;
    }
}
