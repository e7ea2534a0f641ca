// Stand-in for the trading platform's API: a key's text in a given language (the key itself: the stand-in has no
// translations).
namespace TradingPlatform.BusinessLayer
{
    public static partial class loc
    {
        public static string _(string key, LanguageName overrideCulture) => _(key);
    }
}
