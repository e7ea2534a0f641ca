// Stand-in for the trading platform's API: an option's implied volatility and greeks (Black-Scholes, no interest
// rate), from the option's price, its underlier's mid price, its strike and the time left to expiration.
using System;

namespace TradingPlatform.BusinessLayer.Options
{
    public static partial class GreeksCalculator
    {
        public static bool IsCalculationAllowed(Symbol option, OptionPriceType priceType) =>
            Inputs(option, priceType, out _, out _, out _, out _, out _);

        // The volatility at which the model gives the option's price (NaN when none does).
        public static double IV(Symbol option, OptionPriceType priceType)
        {
            if (!Inputs(option, priceType, out double price, out double s, out double k, out double t, out bool call))
                return double.NaN;
            double low = 1e-4, high = 5;
            if (price < Price(s, k, t, low, call) || price > Price(s, k, t, high, call))
                return double.NaN;
            for (int i = 0; i < 100; i++)
            {
                double mid = (low + high) / 2;
                if (Price(s, k, t, mid, call) < price)
                    low = mid;
                else
                    high = mid;
            }
            return (low + high) / 2;
        }

        public static double Delta(Symbol option, double iv) => Greek(option, iv, (s, k, t, d1, d2, call) => call ? N(d1) : N(d1) - 1);

        public static double Gamma(Symbol option, double iv) => Greek(option, iv, (s, k, t, d1, d2, call) => Pdf(d1) / (s * iv * Math.Sqrt(t)));

        // Per day.
        public static double Theta(Symbol option, double iv) => Greek(option, iv, (s, k, t, d1, d2, call) => -s * Pdf(d1) * iv / (2 * Math.Sqrt(t)) / 365);

        // Per 1% of volatility.
        public static double Vega(Symbol option, double iv) => Greek(option, iv, (s, k, t, d1, d2, call) => s * Pdf(d1) * Math.Sqrt(t) / 100);

        // Per 1% of interest rate.
        public static double Rho(Symbol option, double iv) => Greek(option, iv, (s, k, t, d1, d2, call) => (call ? k * t * N(d2) : -k * t * N(-d2)) / 100);

        private static double Greek(Symbol option, double iv, Func<double, double, double, double, double, bool, double> greek)
        {
            var underlier = option.Underlier;
            double s = Mid(underlier), k = option.StrikePrice, t = Years(option);
            if (double.IsNaN(iv) || iv <= 0 || !(s > 0) || !(k > 0) || !(t > 0))
                return double.NaN;
            double d1 = (Math.Log(s / k) + iv * iv / 2 * t) / (iv * Math.Sqrt(t)), d2 = d1 - iv * Math.Sqrt(t);
            return greek(s, k, t, d1, d2, option.OptionType == OptionType.Call);
        }

        private static bool Inputs(Symbol option, OptionPriceType priceType, out double price, out double s, out double k, out double t, out bool call)
        {
            price = priceType switch
            {
                OptionPriceType.Bid => option.Bid,
                OptionPriceType.Ask => option.Ask,
                OptionPriceType.Last => option.Last,
                _ => Mid(option)
            };
            s = Mid(option.Underlier);
            k = option.StrikePrice;
            t = Years(option);
            call = option.OptionType == OptionType.Call;
            return option.SymbolType == SymbolType.Options && price > 0 && s > 0 && k > 0 && t > 0;
        }

        private static double Mid(Symbol symbol) => symbol == null ? double.NaN : (symbol.Bid + symbol.Ask) / 2;

        private static double Years(Symbol option) => (option.ExpirationDate - Core.Instance.TimeUtils.DateTimeUtcNow).TotalDays / 365;

        private static double Price(double s, double k, double t, double iv, bool call)
        {
            double d1 = (Math.Log(s / k) + iv * iv / 2 * t) / (iv * Math.Sqrt(t)), d2 = d1 - iv * Math.Sqrt(t);
            return call ? s * N(d1) - k * N(d2) : k * N(-d2) - s * N(-d1);
        }

        private static double Pdf(double x) => Math.Exp(-x * x / 2) / Math.Sqrt(2 * Math.PI);

        // The standard normal distribution (Abramowitz-Stegun 7.1.26 for erf).
        private static double N(double x)
        {
            double z = Math.Abs(x) / Math.Sqrt(2), u = 1 / (1 + 0.3275911 * z);
            double erf = 1 - (((((1.061405429 * u - 1.453152027) * u) + 1.421413741) * u - 0.284496736) * u + 0.254829592) * u * Math.Exp(-z * z);
            return x >= 0 ? (1 + erf) / 2 : (1 - erf) / 2;
        }
    }
}
