// Stand-in for the trading platform's API: a localization key given by its number (the platform's own texts); the key
// is the number itself here.
using System.Globalization;

namespace TradingPlatform.BusinessLayer
{
    public static partial class loc
    {
        public static string key(uint id) => id.ToString(CultureInfo.InvariantCulture);
    }
}
