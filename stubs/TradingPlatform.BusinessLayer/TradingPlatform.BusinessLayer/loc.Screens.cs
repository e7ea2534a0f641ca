// Stand-in for the trading platform's API: a localized text given in a chosen form (e.g. in sentence case).
using System;

namespace TradingPlatform.BusinessLayer
{
    public static partial class loc
    {
        public static string _(string key, Func<string, string> format, string comment = null, string caption = null) =>
            format == null ? _(key, comment, caption) : format(_(key, comment, caption));
    }
}
