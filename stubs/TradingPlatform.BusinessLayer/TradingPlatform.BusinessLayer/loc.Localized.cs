// Stand-in for the trading platform's API: a text key's localized text, called on the key.
namespace TradingPlatform.BusinessLayer
{
    public static partial class loc
    {
        public static string Localized(this string key) => _(key);
    }
}
