// Stand-in for the trading platform's API: the day's price limits (the exchange's highest and lowest allowed prices),
// when the vendor's daily statistics carry them.
namespace TradingPlatform.BusinessLayer
{
    public partial class DayBar
    {
        public double TopPriceLimit { get; set; } = double.NaN;

        public double BottomPriceLimit { get; set; } = double.NaN;
    }
}
