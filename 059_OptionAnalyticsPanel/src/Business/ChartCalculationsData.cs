/*
 * Holds the inputs that chart calculations read: the underlier, the positions, a strike range, a
 * pricing model, the implied-volatility price type and an interest rate. These are plain settable
 * properties with no validation.
 */
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Options;

namespace OptionAnalyticsPanel.Business
{
    public class ChartCalculationsData
    {
        public Symbol Underlier { get; set; }
        public List<PositionContainer> Positions { get; set; }
        public double MinStrike { get; set; }
        public double MaxStrike { get; set; }
        public PriceModel PricingModel { get; set; }
        public OptionPriceType IVCalculationPriceType { get; set; }
        public double InterestRatePercent { get; set; }
    }
}
