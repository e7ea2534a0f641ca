// Stand-in for the trading platform's API: whether the localization hides a text (the user's language pack can hide
// settings; the stand-in's localization has no language packs, so it hides none).
namespace TradingPlatform.BusinessLayer
{
    public static partial class loc
    {
        public static bool IsHidden(string key, string comment = null, string caption = null) => false;
    }
}
