// Stand-in for the trading platform's API: a text looked up in a named scope of the localization (no translations here:
// the key stands for itself).
namespace TradingPlatform.BusinessLayer
{
    public static partial class loc
    {
        public static string _(string key, string scopeName) => key;
    }
}
