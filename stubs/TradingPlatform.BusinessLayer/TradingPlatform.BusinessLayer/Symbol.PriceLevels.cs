// Stand-in for the trading platform's API: the symbol's price limits, kept from its day bars (none until one carries them).
namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        public double TopPriceLimit { get; private set; } = double.NaN;

        public double BottomPriceLimit { get; private set; } = double.NaN;
    }
}
