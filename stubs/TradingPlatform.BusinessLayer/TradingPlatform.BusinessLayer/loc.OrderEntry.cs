// Stand-in for the trading platform's API: a text localized at once when the language changes (no translations here).
namespace TradingPlatform.BusinessLayer
{
    public static partial class loc
    {
        public static string _(string key, bool realTime) => key;
    }
}
