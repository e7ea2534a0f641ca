// Stand-in for the trading platform's API: a text localized in a group (as loc._ does).
namespace TradingPlatform.BusinessLayer
{
    public static partial class StringLocalization
    {
        public static string Localize(this string key, string id = null) => loc._(key, null, id);
    }
}
