// Stand-in for the trading platform's API: the platform's localization (no translations here: a key stands for itself, whatever
// other key its text depends on, options menu, source, category, context or localization key it belongs to, given in the form asked for).

namespace TradingPlatform.BusinessLayer
{
    public static partial class loc
    {
        public static string key(string key) => key;

        public static string _(string key, string comment = null, string caption = null, string dependency = null, System.Func<string, string> format = null, string parent = null, string prefix = null, string part = null, string groupName = null, string optionsMenu = null, string sourceLocale = null, string application = null, string category = null, string defaultValue = null, string context = null, string localizationKey = null) =>
            format == null ? key : format(key);
    }
}
