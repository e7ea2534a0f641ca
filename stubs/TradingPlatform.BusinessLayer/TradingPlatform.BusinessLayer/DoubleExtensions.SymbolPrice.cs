// Stand-in for the trading platform's API: a price in a symbol's format, or with as many decimals as it has when there
// is no symbol.
namespace TradingPlatform.BusinessLayer
{
    public static partial class DoubleExtensions
    {
        public static string FormatPriceWithMaxPrecision(this double value, Symbol symbol) => symbol?.FormatPrice(value) ?? value.FormatPriceWithMaxPrecision();
    }
}
