// Stand-in for the trading platform's API: how panels show a symbol's prices, quantities and values (prices with the
// tick size's decimals; quantities in lots or in units of the lot size).
using System;
using System.Globalization;

namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        /// <summary>The decimals of the tick size (0.25 gives 2).</summary>
        public int PricePrecision => DoubleExtensions.Precision(this.TickSize);

        public string FormatPrice(double price) => double.IsNaN(price) ? string.Empty : price.ToString("F" + this.PricePrecision, CultureInfo.InvariantCulture);

        public string FormatPriceWithMaxPrecision(double price) => price.FormatPriceWithMaxPrecision();

        /// <summary>A quantity given in lots, shown in lots or in units (lots times the lot size), with thousands separators if asked
        /// (always with all its decimals, so that quantities line up as fillUpDelimiter asks; no fractional quantities here, so
        /// no fraction symbol either).</summary>
        public string FormatQuantity(double quantity, bool displayQuantityInLots = false, bool useGroupSeparator = true, bool fillUpDelimiter = false, bool displayFractionSymbol = false)
        {
            double value = displayQuantityInLots ? quantity : quantity * this.LotSize;
            int precision = Math.Max(DoubleExtensions.Precision(displayQuantityInLots ? this.LotStep : this.LotStep * this.LotSize), 0);
            return value.ToString((useGroupSeparator ? "N" : "F") + precision, CultureInfo.InvariantCulture);
        }

        /// <summary>The money value of one tick at a price (the same at every price here).</summary>
        public double GetTickCost(double price) => this.TickCost;

        /// <summary>An offset in ticks, with its unit's mark (e.g. "4 ticks").</summary>
        public string FormatOffset(double offset, string suffix) =>
            double.IsNaN(offset) ? string.Empty : Math.Round(offset, 2).ToString("0.##", CultureInfo.InvariantCulture) + " " + suffix;

        /// <summary>The money value of a quantity at a price (ticks times tick cost); what a buy pays is negative, what a sell gets positive.</summary>
        public double CalculateValue(Side side, double price, double quantity)
        {
            double value = price / this.TickSize * this.TickCost * quantity * this.LotSize;
            return side == Side.Buy ? -value : value;
        }
    }
}
