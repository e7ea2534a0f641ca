// Stand-in for the trading platform's API: a key in the user's language (no translations here: the key itself).
namespace TradingPlatform.BusinessLayer
{
    public static partial class loc
    {
        public static string Localize(this string key) => _(key);
    }
}
