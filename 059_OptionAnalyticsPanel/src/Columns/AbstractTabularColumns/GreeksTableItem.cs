/*
 * Defines the shared column layout for option analytics rows and a base row type that computes
 * implied volatility and position-scaled Greeks. Subclasses supply the symbol, quantity and price.
 * UpdateGreeks reads these, asks a PriceModel for IV and then for each Greek, and multiplies the
 * Greeks by quantity. When no calculation is possible, it falls back to NaN. It calls OnUpdate
 * once all values are stored, and two static flags hold display settings that every row shares.
 */
using System.Collections.Generic;
using global::OptionAnalyticsPanel.Business;
using OptionAnalyticsPanel.Rows;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Options;

using TradingPlatform.PresentationLayer.Renderers.Table;

namespace OptionAnalyticsPanel.Columns.AbstractTabularColumns{
    /// <summary>
    /// Abstract so that each row kind decides where its symbol, quantity and price come from, while
    /// the Greek calculation itself stays common.
    /// </summary>
    internal abstract class GreeksTableItem: TableItem{
        /// <summary>
        /// One static list serves every instance of every subclass, so a change to any definition
        /// affects every table that uses these rows. Every column is 70 wide and not editable, and
        /// all but the ColorOrCheckbox column are filterable. Columns with Visible = false start
        /// out of view, and the last column also sets Hidden. The comparing type of each column
        /// sets how its values are compared.
        /// </summary>
        static readonly List<TableColumnDefinition> columnsDefinition =
        [
            new(
                loc.key(a.ax.쓢쓌()),TableComparingType.Numeric,Width:70,IsFilterable:true,IsEditable:false
            )
            { Visible = false, HeaderToolTip = loc.key(a.ax.쓢쓑()) },
			
            new(
                loc.key(a.ax.쓢쒐()),TableComparingType.Numeric,Width:70,IsFilterable:true, IsEditable:false
            )
            { HeaderToolTip = loc.key(a.ax.쓢쓷()) },

            new(
                loc.key(a.ax.쓢쓵()),TableComparingType.Numeric,Width:70,IsFilterable:true,IsEditable:false
            )
            { Visible = false, HeaderToolTip = loc.key(a.ax.쓢쒢()) },
			
            new(
                loc.key(a.ax.쓢쓡()),TableComparingType.Numeric,Width:70,IsFilterable:true,IsEditable:false
            )
            { HeaderToolTip = loc.key(a.ax.쓢쓒()) },

            new(
                loc.key(a.ax.쓢쓹()),TableComparingType.String,Width:70,IsFilterable:true,IsEditable:false
            )
            { HeaderToolTip = loc.key(a.ax.쓢쓪()) },

            new(
                loc.key(a.ax.쓢쓘()),TableComparingType.DateTime,Width:70,IsFilterable:true,IsEditable:false
            )
            { HeaderToolTip = loc.key(a.ax.쓢쓜()) },
			
            new(
                loc.key(a.ax.쓢쒻()),TableComparingType.Numeric,Width:70,IsFilterable:true,IsEditable:false
            )
            { HeaderToolTip = loc.key(a.ax.쓢쒗()) },
			
            new(
                loc.key(a.ax.쓢쒳()),TableComparingType.DateTime,Width:70,IsFilterable:true,IsEditable:false
            )
            { HeaderToolTip = loc.key(a.ax.쓢쒴()) },
			
            new(
                loc.key(a.ax.쓢쒸()),TableComparingType.DateTime,Width:70,IsFilterable:true,IsEditable:false
            )
            { HeaderToolTip = loc.key(a.ax.쓢쒋()) },

            new(
                loc.key(a.ax.쓢쒆()),TableComparingType.DateTime,Width:70,IsFilterable:true,IsEditable:false
            )
            { HeaderToolTip = loc.key(a.ax.쓢쒱()) },
			
            new(
                loc.key(a.ax.쓢쓩()),TableComparingType.DateTime,Width:70,IsFilterable:true,IsEditable:false
            )
            { HeaderToolTip = loc.key(a.ax.쓢쒅()) },

            new(
                loc.key(a.ax.쓢쓭()),TableComparingType.DateTime,Width:70,IsFilterable:true,IsEditable:false
            )
            { HeaderToolTip = loc.key(a.ax.쓢쒖()) },

            new(
                loc.key(a.ax.쓢쓶()),TableComparingType.DateTime,Width:70,IsFilterable:true,IsEditable:false
            )
            { HeaderToolTip = loc.key(a.ax.쓢쓂()) },
			
            new(
                loc.key(a.ax.쓢쒽()),TableComparingType.DateTime,Width:70,IsFilterable:true,IsEditable:false
            )
            { Visible = false, HeaderToolTip = loc.key(a.ax.쓢쓨()) },

            new(
                loc.key(a.ax.쓢쒎()),TableComparingType.DateTime,Width:70,IsFilterable:true,IsEditable:false
            )
            { Visible = false, HeaderToolTip = loc.key(a.ax.쓢쓔()) },

            new(
                loc.key(a.ax.쓢쓓()),TableComparingType.DateTime,Width:70,IsFilterable:true,IsEditable:false
            )
            { Visible = false, HeaderToolTip = loc.key(a.ax.쓢쓫()) },
			
            new(
                loc.key(a.ax.쓢쑼()),TableComparingType.Numeric,Width:70,IsFilterable:true,IsEditable:false
            )
            { Visible = false, HeaderToolTip = loc.key(a.ax.쓢쒬()) },
			
            new(
                loc.key(a.ax.쓢쒨()),TableComparingType.DateTime,Width:70,IsFilterable:true,IsEditable:false
            )
            { Visible = false, HeaderToolTip = loc.key(a.ax.쓢쓱()) },
            
            new(
                loc.key(a.ax.쓢쓃()),TableComparingType.DateTime,Width:70,IsFilterable:true,IsEditable:false
            )
            { Visible = false, HeaderToolTip = loc.key(a.ax.쓢쒡()) },

            new(
                loc.key(a.ax.쓢쒪()),TableComparingType.String,Width:70,IsFilterable:true,IsEditable:false
            )
            { Visible = false, HeaderToolTip = loc.key(a.ax.쓢쓟()) },

            new(
                loc.key(a.ax.쓢쒣()),TableComparingType.Numeric,Width:70,IsFilterable:true,IsEditable:false
            )
            { Visible = false, HeaderToolTip = loc.key(a.ax.쓢쓆()) },

            new(
                loc.key(a.ax.쓢쓲()),TableComparingType.Numeric,Width:70,IsFilterable:true,IsEditable:false
            )
            { HeaderToolTip = loc.key(a.ax.쒹()) },

            new(
                loc.key(a.ax.쓢쓥()),TableComparingType.DateTime,Width:70,IsFilterable:true,IsEditable:false
            )
            { HeaderToolTip = loc.key(a.ax.쒹()) },
			
            new(
                loc.key(a.ax.쓢쒺()),TableComparingType.Numeric,Width:70,IsFilterable:true,IsEditable:false
            )
            { HeaderToolTip = loc.key(a.ax.쒹()) },

            new(
                loc.key(a.ax.쑼()),TableComparingType.DateTime,Width:70,IsFilterable:true,IsEditable:false
            )
            { HeaderToolTip = loc.key(a.ax.쒹()) },

            new(
                loc.key(a.ax.쒣()),TableComparingType.DateTime,Width:70,IsFilterable:true,IsEditable:false
            )
            { HeaderToolTip = loc.key(a.ax.쒹()) },
			
            new(
                loc.key(a.ax.쓆()),TableComparingType.DateTime,Width:70,IsFilterable:true,IsEditable:false
            )
            { HeaderToolTip = loc.key(a.ax.쒹()) },
			
            new(
                loc.key(a.ax.쓲()),TableComparingType.DateTime,Width:70,IsFilterable:true,IsEditable:false
            )
            { HeaderToolTip = loc.key(a.ax.쒹()) },
			
            new(
                loc.key(a.ax.쓥()),TableComparingType.DateTime,Width:70,IsFilterable:true,IsEditable:false
            )
            { HeaderToolTip = loc.key(a.ax.쒹()) },
			
            new(
                loc.key(a.ax.쒺()),TableComparingType.DateTime,Width:70,IsFilterable:true,IsEditable:false
            )
            { HeaderToolTip = loc.key(a.ax.쒹()) },

            new(
                loc.key(a.ax.쓢쒧()),TableComparingType.ColorOrCheckbox,Width:70,IsFilterable:false,IsEditable:false
            )
            { Visible = false, HeaderToolTip = loc.key(a.ax.쒹()) },

            new(
                loc.key(a.ax.쓢쓚()),TableComparingType.Numeric,Width:70, IsFilterable:true,IsEditable:false
            )
            { HeaderToolTip = loc.key(a.ax.쒹()) },

            new(
                loc.key(a.ax.쓢쓣()),TableComparingType.Numeric,Width:70,IsFilterable:true,IsEditable:false
            )
            { HeaderToolTip = loc.key(a.ax.쒹()) },

            new(
                loc.key(a.ax.쓢쒭()),TableComparingType.Numeric,Width:70,IsFilterable:true,IsEditable:false
            )
            { HeaderToolTip = loc.key(a.ax.쒹()) },
			
            new(
                loc.key(a.ax.쓢쓗()),TableComparingType.Numeric,Width:70,IsFilterable:true,IsEditable:false
            )
            { Visible = false, HeaderToolTip = loc.key(a.ax.쒹()),Hidden = true }
        ];
		
        /// <summary>
        /// Returns the same static list for every item, not a per-item copy.
        /// </summary>
        public override List<TableColumnDefinition> ColumnsDefinition => columnsDefinition;

        /// <summary>
        /// Static, so one value applies to all rows of every subclass at once; the property below
        /// only reads and writes this field.
        /// </summary>
        static bool abbreviateVolumes;
        public static bool AbbreviateVolumes{ get => abbreviateVolumes; set => abbreviateVolumes = value; }
		
        /// <summary>
        /// Shared in the same way as the volume flag, so setting it from anywhere changes it for
        /// every row.
        /// </summary>
        static bool displayQuantityInLots;
        public static bool DisplayQuantityInLots{ get => displayQuantityInLots; set => displayQuantityInLots = value; }
		
        /// <summary>
        /// IV is stored unscaled, while the five Greeks hold model values multiplied by the
        /// quantity, and Delta may instead hold the raw quantity; all six become NaN when no
        /// calculation is possible.
        /// </summary>
        public double IV{ get; private set; }
        public double Delta{ get; private set; }
        public double Gamma{ get; private set; }
        public double Theta{ get; private set; }
        public double Vega{ get; private set; }
        public double Rho{ get; private set; }
		
        /// <summary>
        /// Read once per UpdateGreeks call; a null symbol makes every value NaN.
        /// </summary>
        protected abstract Symbol GetSymbolForGreeksCalculation{ get; }
        /// <summary>
        /// Multiplier for every Greek except IV, so a negative value flips the Greek signs and zero
        /// gives zeroes wherever the model returns a finite number.
        /// </summary>
        protected abstract double GetQuontityForGreeksCalculation{ get; }
        /// <summary>
        /// Read only when the model allows a calculation, and passed as the price argument of the
        /// IV call.
        /// </summary>
        protected abstract double GetPriceForGreeksCalculation{ get; }
		
        /// <summary>
        /// pricingModel must not be null whenever the symbol is non-null, since it is dereferenced
        /// then; interestRate passes unchanged into the IV call and into every Greek call.
        /// </summary>
        internal void UpdateGreeks(PriceModel pricingModel, OptionPriceType priceType, double interestRate){
            // A constant zero passed as the last argument of each Greek call, which no caller can
            // change.
            var rate = 0.0;
            var symbol = GetSymbolForGreeksCalculation;
            var quantity = GetQuontityForGreeksCalculation;
			
            // Short-circuiting keeps a null symbol away from IsCalculationAllowed, and the price
            // getter is not read when the model declines.
            if(symbol != null && pricingModel.IsCalculationAllowed(symbol, priceType)){
                var price = GetPriceForGreeksCalculation;
                // IV is solved first, from expiration, strike, option type, the subclass price and
                // the underlier's Last, because each Greek call below takes this IV as input.
                IV = pricingModel.IV(symbol.ExpirationDate, symbol.StrikePrice, symbol.OptionType, price, symbol.Underlier.Last, priceType, interestRate);
                // Example: a quantity of -3 and a model delta of 0.4 store Delta = -1.2; the same
                // multiplication applies to Gamma, Theta, Vega and Rho.
                Delta = quantity * pricingModel.Delta(symbol, IV, interestRate, rate);
                Gamma = quantity * pricingModel.Gamma(symbol, IV, interestRate, rate);
                Theta = quantity * pricingModel.Theta(symbol, IV, interestRate, rate);
                Vega = quantity * pricingModel.Vega(symbol, IV, interestRate, rate);
                Rho = quantity * pricingModel.Rho(symbol, IV, interestRate, rate);
            }
            else{
                // Clears all six values together so that numbers from an earlier update do not
                // survive a declined or symbol-less one; Delta may still be reset just below.
                Delta = Gamma = Theta = Vega = Rho = IV = double.NaN;
            }
			
            // For a non-option symbol, or an option with no underlier, Delta is overwritten with
            // the raw quantity, so a quantity of 100 gives a Delta of 100; the other five values
            // keep what the branches above set.
            if(symbol != null && (symbol.SymbolType != SymbolType.Options || symbol.Underlier == null)){
                Delta = quantity;
            }
			
            // Called on every path and only after all assignments, so whatever OnUpdate triggers
            // sees the final values.
            OnUpdate();
        }
    }
}
