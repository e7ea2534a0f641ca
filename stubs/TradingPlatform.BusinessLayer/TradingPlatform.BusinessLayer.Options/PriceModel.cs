// Stand-in for the trading platform's API: an option pricing model (Black-Scholes-Merton, Black on the futures price,
// or a Cox-Ross-Rubinstein tree with early exercise): the theoretical price, the implied volatility that gives a price,
// and the greeks (theta per day, vega and rho per 1%). Times are in years to the expiration, less the days shifted.
using System;

namespace TradingPlatform.BusinessLayer.Options
{
    public abstract partial class PriceModel
    {
        public abstract PriceModels Type { get; }

        public static PriceModel CreateModel(PriceModels type) => type switch
        {
            PriceModels.Black => new BlackModel(),
            PriceModels.Binomial => new BinomialModel(),
            _ => new BlackScholesMertonModel()
        };

        protected abstract double Price(bool call, double s, double k, double t, double iv, double rate);

        public bool IsCalculationAllowed(Symbol option) =>
            option != null && option.SymbolType == SymbolType.Options && option.Underlier != null && option.StrikePrice > 0 && Years(option.ExpirationDate, 0) > 0;

        public bool IsCalculationAllowed(Symbol option, OptionPriceType priceType) => this.IsCalculationAllowed(option) && OptionPrice(option, priceType) > 0;

        public double TheorPrice(DateTime expiration, double strike, OptionType type, double underlierPrice, double iv, double rate, double daysShift)
        {
            double t = Years(expiration, daysShift);
            if (!(underlierPrice > 0) || !(strike > 0))
                return double.NaN;
            if (t <= 0 || !(iv > 0))
                return Math.Max(0, type == OptionType.Call ? underlierPrice - strike : strike - underlierPrice);
            return this.Price(type == OptionType.Call, underlierPrice, strike, t, iv, rate);
        }

        // The volatility at which the model gives the option's price (NaN when none does).
        public double IV(DateTime expiration, double strike, OptionType type, double price, double underlierPrice, OptionPriceType priceType, double rate, double daysShift = 0)
        {
            double t = Years(expiration, daysShift);
            if (!(price > 0) || !(underlierPrice > 0) || !(strike > 0) || t <= 0)
                return double.NaN;
            bool call = type == OptionType.Call;
            double low = 1e-4, high = 5;
            if (price < this.Price(call, underlierPrice, strike, t, low, rate) || price > this.Price(call, underlierPrice, strike, t, high, rate))
                return double.NaN;
            for (int i = 0; i < 60; i++)
            {
                double mid = (low + high) / 2;
                if (this.Price(call, underlierPrice, strike, t, mid, rate) < price)
                    low = mid;
                else
                    high = mid;
            }
            return (low + high) / 2;
        }

        public double IV(Symbol option, OptionPriceType priceType, double rate, double daysShift = 0) => !this.IsCalculationAllowed(option)
            ? double.NaN
            : this.IV(option.ExpirationDate, option.StrikePrice, option.OptionType, OptionPrice(option, priceType), UnderlierPrice(option), priceType, rate, daysShift);

        public double Delta(DateTime expiration, double strike, OptionType type, double underlierPrice, double iv, double rate, double daysShift)
        {
            double h = underlierPrice * 1e-4;
            return (this.TheorPrice(expiration, strike, type, underlierPrice + h, iv, rate, daysShift) - this.TheorPrice(expiration, strike, type, underlierPrice - h, iv, rate, daysShift)) / (2 * h);
        }

        public double Gamma(DateTime expiration, double strike, OptionType type, double underlierPrice, double iv, double rate, double daysShift)
        {
            double h = underlierPrice * 1e-3;
            return (this.TheorPrice(expiration, strike, type, underlierPrice + h, iv, rate, daysShift) - 2 * this.TheorPrice(expiration, strike, type, underlierPrice, iv, rate, daysShift)
                + this.TheorPrice(expiration, strike, type, underlierPrice - h, iv, rate, daysShift)) / (h * h);
        }

        public double Theta(DateTime expiration, double strike, OptionType type, double underlierPrice, double iv, double rate, double daysShift) =>
            this.TheorPrice(expiration, strike, type, underlierPrice, iv, rate, daysShift + 1) - this.TheorPrice(expiration, strike, type, underlierPrice, iv, rate, daysShift);

        public double Vega(DateTime expiration, double strike, OptionType type, double underlierPrice, double iv, double rate, double daysShift) =>
            (this.TheorPrice(expiration, strike, type, underlierPrice, iv + 0.005, rate, daysShift) - this.TheorPrice(expiration, strike, type, underlierPrice, Math.Max(1e-6, iv - 0.005), rate, daysShift));

        public double Rho(DateTime expiration, double strike, OptionType type, double underlierPrice, double iv, double rate, double daysShift) =>
            (this.TheorPrice(expiration, strike, type, underlierPrice, iv, rate + 0.005, daysShift) - this.TheorPrice(expiration, strike, type, underlierPrice, iv, rate - 0.005, daysShift));

        public double Delta(Symbol option, double iv, double rate, double daysShift) => this.Delta(option.ExpirationDate, option.StrikePrice, option.OptionType, UnderlierPrice(option), iv, rate, daysShift);

        public double Gamma(Symbol option, double iv, double rate, double daysShift) => this.Gamma(option.ExpirationDate, option.StrikePrice, option.OptionType, UnderlierPrice(option), iv, rate, daysShift);

        public double Theta(Symbol option, double iv, double rate, double daysShift) => this.Theta(option.ExpirationDate, option.StrikePrice, option.OptionType, UnderlierPrice(option), iv, rate, daysShift);

        public double Vega(Symbol option, double iv, double rate, double daysShift) => this.Vega(option.ExpirationDate, option.StrikePrice, option.OptionType, UnderlierPrice(option), iv, rate, daysShift);

        public double Rho(Symbol option, double iv, double rate, double daysShift) => this.Rho(option.ExpirationDate, option.StrikePrice, option.OptionType, UnderlierPrice(option), iv, rate, daysShift);

        private static double OptionPrice(Symbol option, OptionPriceType priceType) => priceType switch
        {
            OptionPriceType.Bid => option.Bid,
            OptionPriceType.Ask => option.Ask,
            OptionPriceType.Last => option.Last,
            _ => (option.Bid + option.Ask) / 2
        };

        // The underlier's last price, its mid price when it has no last.
        private static double UnderlierPrice(Symbol option) =>
            option.Underlier == null ? double.NaN : option.Underlier.Last > 0 ? option.Underlier.Last : (option.Underlier.Bid + option.Underlier.Ask) / 2;

        private static double Years(DateTime expiration, double daysShift) => ((expiration - Core.Instance.TimeUtils.DateTimeUtcNow).TotalDays - daysShift) / 365;

        protected static double N(double x)
        {
            double z = Math.Abs(x) / Math.Sqrt(2), u = 1 / (1 + 0.3275911 * z);
            double erf = 1 - (((((1.061405429 * u - 1.453152027) * u) + 1.421413741) * u - 0.284496736) * u + 0.254829592) * u * Math.Exp(-z * z);
            return x >= 0 ? (1 + erf) / 2 : (1 - erf) / 2;
        }

        private sealed class BlackScholesMertonModel : PriceModel
        {
            public override PriceModels Type => PriceModels.BlackScholesMerton;

            protected override double Price(bool call, double s, double k, double t, double iv, double rate)
            {
                double d1 = (Math.Log(s / k) + (rate + iv * iv / 2) * t) / (iv * Math.Sqrt(t)), d2 = d1 - iv * Math.Sqrt(t), dk = k * Math.Exp(-rate * t);
                return call ? s * N(d1) - dk * N(d2) : dk * N(-d2) - s * N(-d1);
            }
        }

        // The underlier is a futures price: the whole value is discounted.
        private sealed class BlackModel : PriceModel
        {
            public override PriceModels Type => PriceModels.Black;

            protected override double Price(bool call, double f, double k, double t, double iv, double rate)
            {
                double d1 = (Math.Log(f / k) + iv * iv / 2 * t) / (iv * Math.Sqrt(t)), d2 = d1 - iv * Math.Sqrt(t);
                return Math.Exp(-rate * t) * (call ? f * N(d1) - k * N(d2) : k * N(-d2) - f * N(-d1));
            }
        }

        private sealed class BinomialModel : PriceModel
        {
            private const int Steps = 100;

            public override PriceModels Type => PriceModels.Binomial;

            protected override double Price(bool call, double s, double k, double t, double iv, double rate)
            {
                double dt = t / Steps, u = Math.Exp(iv * Math.Sqrt(dt)), d = 1 / u, disc = Math.Exp(-rate * dt), p = (Math.Exp(rate * dt) - d) / (u - d);
                var values = new double[Steps + 1];
                for (int i = 0; i <= Steps; i++)
                    values[i] = Math.Max(0, call ? s * Math.Pow(u, Steps - 2 * i) - k : k - s * Math.Pow(u, Steps - 2 * i));
                for (int step = Steps - 1; step >= 0; step--)
                    for (int i = 0; i <= step; i++)
                    {
                        double exercise = call ? s * Math.Pow(u, step - 2 * i) - k : k - s * Math.Pow(u, step - 2 * i);
                        values[i] = Math.Max(exercise, disc * (p * values[i] + (1 - p) * values[i + 1]));
                    }
                return values[0];
            }
        }
    }
}
