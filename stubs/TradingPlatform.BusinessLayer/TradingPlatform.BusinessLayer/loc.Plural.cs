// Stand-in for the trading platform's API: a text with its plural form (no translations here: the key for one, the
// plural form's key for more).
namespace TradingPlatform.BusinessLayer
{
    public static partial class loc
    {
        public static string _(string key, string pluralForm, int count = 1) => count == 1 ? key : pluralForm;
    }
}
