// Stand-in for the trading platform's API: a price that is not known (NaN) taken as zero.
namespace TradingPlatform.BusinessLayer.Utils
{
    public static partial class DoubleProcessingExtensions
    {
        public static double ProcessNaN(this double value) => double.IsNaN(value) ? 0d : value;
    }
}
