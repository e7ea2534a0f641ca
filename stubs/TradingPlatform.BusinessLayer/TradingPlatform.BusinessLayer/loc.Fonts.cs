// Stand-in for the trading platform's API: a localized text shown in a component's font (the stand-in has no
// translations: the key itself).
namespace TradingPlatform.BusinessLayer
{
    public static partial class loc
    {
        public static string _(string key, ComponentFonts componentFont) => key;
    }
}
