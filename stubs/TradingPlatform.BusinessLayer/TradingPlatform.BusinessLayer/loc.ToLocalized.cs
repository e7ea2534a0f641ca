// Stand-in for the trading platform's API: a key's localised text.
namespace TradingPlatform.BusinessLayer
{
    public static partial class loc
    {
        public static string ToLocalized(this string key) => _(key);
    }
}
