// Stand-in for the trading platform's API: a localized text of a type's own resources (the stand-in has no translations:
// the key itself).
namespace TradingPlatform.BusinessLayer
{
    public static partial class loc
    {
        public static string _(string key, string comment, System.Type context) => key;
    }
}
