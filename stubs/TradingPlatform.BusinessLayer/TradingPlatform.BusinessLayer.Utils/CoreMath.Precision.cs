// Stand-in for the trading platform's API: the decimal places of a step (0.01 has 2).
namespace TradingPlatform.BusinessLayer.Utils
{
    public static partial class CoreMath
    {
        public static int GetValuePrecision(decimal value) => (decimal.GetBits(value / 1.000000000000000000000000000000000m)[3] >> 16) & 0xFF;
    }
}
