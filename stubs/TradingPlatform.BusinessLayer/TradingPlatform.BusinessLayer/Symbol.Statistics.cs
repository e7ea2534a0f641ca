// Stand-in for the trading platform's API: a symbol's further statistics (funding rate from its day bars, mark price,
// average traded price, quote-asset volume); its exchange is in Symbol.Emulator.cs.
namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        public double FundingRate { get; private set; } = double.NaN;
        public double Mark { get; private set; } = double.NaN;
        public double MarkSize { get; private set; } = double.NaN;
        public double AverageTradedPrice { get; private set; } = double.NaN;
        public double QuoteAssetVolume { get; private set; } = double.NaN;
    }
}
