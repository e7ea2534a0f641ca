// Stand-in for the trading platform's API: the day's ranges and changes of a symbol that a watchlist shows (in price and in
// ticks), its spread in percent, its funding time and the format of its quote asset volume.
using System;
using System.Globalization;

namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        /// <summary>The next funding time of a perpetual contract (none unless its connection gives one).</summary>
        public DateTime? FundingTime { get; set; }

        /// <summary>The spread as a percent of the mid price.</summary>
        public double SpreadPercentage => this.Spread / ((this.Ask + this.Bid) / 2) * 100;

        /// <summary>The day's range: high less low.</summary>
        public double GetRangeValue() => this.High - this.Low;

        public double GetTickRange() => this.GetRangeValue() / this.TickSize;

        /// <summary>The day's net move: last less open.</summary>
        public double GetRange() => this.Last - this.Open;

        /// <summary>The change against the previous close.</summary>
        public double GetChangeValue() => this.Change;

        public double GetTickChange() => this.GetChangeValue() / this.TickSize;

        public string FormatQuoteAssetVolume(double volume) => volume.ToString("N2", CultureInfo.InvariantCulture);
    }
}
