// Stand-in for the trading platform's API: a price with as many decimals as it has (up to eight).
using System;
using System.Globalization;

namespace TradingPlatform.BusinessLayer
{
    public static partial class DoubleExtensions
    {
        public static string FormatPriceWithMaxPrecision(this double value) =>
            double.IsNaN(value) ? string.Empty : Math.Round(value, 8).ToString("0.########", CultureInfo.InvariantCulture);

        /// <summary>The decimals that a step needs (0.25 gives 2, 1 gives 0).</summary>
        internal static int Precision(double step)
        {
            if (!(step > 0))
                return 0;
            string text = Math.Round(step, 10).ToString("0.##########", CultureInfo.InvariantCulture);
            int dot = text.IndexOf('.');
            return dot < 0 ? 0 : text.Length - dot - 1;
        }
    }
}
