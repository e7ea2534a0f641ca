// Stand-in for the trading platform's API: an option serie's expiration date as the platform writes it.
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public static partial class Utils
    {
        public static string AsStringOptionDate(DateTime date) => date.ToString("dd MMM yyyy", System.Globalization.CultureInfo.InvariantCulture);
    }
}
