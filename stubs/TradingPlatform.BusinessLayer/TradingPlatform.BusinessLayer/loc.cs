// Stand-in for the trading platform's API: the platform's localization (no translations here: a key stands for itself).

namespace TradingPlatform.BusinessLayer
{
    public static partial class loc
    {
        public static string key(string key) => key;

        public static string _(string key, string comment = null, string caption = null) => key;
    }
}
