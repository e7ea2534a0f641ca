// Stand-in for the trading platform's API: a number format with a given count of decimals ("0.#" with 2 gives "0.00").
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public static partial class FormatStringGenerator
    {
        public static string GetFormatWithPrecision(int precision, string defaultFormat) =>
            precision <= 0 ? defaultFormat : "0." + new string('0', precision);
    }
}
