// Stand-in for the trading platform's API: the share of the order's quantity that a bracket closes (NaN when it is
// given as a quantity).
namespace TradingPlatform.BusinessLayer
{
    public partial class SlTpHolder
    {
        public double QuantityPercentage { get; set; } = double.NaN;
    }
}
