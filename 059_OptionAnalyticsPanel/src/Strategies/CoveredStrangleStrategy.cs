/*
 * Defines a covered strangle: one long underlier, one short put and one short call. Text values
 * and the image path come from a.ax calls, and Structure builds a fresh OptionStrategyStructure
 * each time it is read. The rule admits call and put symbols.
 */
using global::OptionAnalyticsPanel.AdditionalScreens.Strategies.Models;
using global::OptionAnalyticsPanel.Common;
using System.Collections.Generic;
using System.IO;
using TradingPlatform.BusinessLayer;

namespace OptionAnalyticsPanel.Strategies
{
    /// <summary> Buy underlying, sell put and sell call </summary>
    internal class CoveredStrangleStrategy : OptionStrategy
    {
        /// <inheritdoc />
        public override string Name => a.ax.쓴쓇();

        /// <inheritdoc />
        public override string GroupName => a.ax.쓀쒪();

        /// <inheritdoc />
        public override string RelativeImagePath => Path.Combine(a.ax.쓴쓫(), a.ax.쓴쒚());

        /// <inheritdoc />
        public override string Description => a.ax.쓴쒈();

        /// <inheritdoc />
        public override OptionStrategyStructure Structure => new OptionStrategyStructure
        {
            Definition = a.ax.쓴쒼(),
            Legs = new List<OptionStrategyLeg>
            {
                new OptionStrategyLeg
                {
                    // Both option legs set ATMPriceOffset to 0, and UseSameATMPrice keeps its
                    // constructor default of false, so nothing in the rule ties the put and call
                    // to one ATM price. The covered straddle does the reverse: it sets the flag
                    // and gives no offsets.
                    Quantity = 1,
                    Side = Side.Buy,
                    OptionType = OptionStrategyRuleLegType.Underlier,
                },
                new OptionStrategyLeg
                {
                    Quantity = 1,
                    Side = Side.Sell,
                    OptionType = OptionStrategyRuleLegType.Put,
                    ATMPriceOffset = 0,
                },
                new OptionStrategyLeg
                {
                    Quantity = 1,
                    Side = Side.Sell,
                    OptionType = OptionStrategyRuleLegType.Call,
                    ATMPriceOffset = 0,
                },
            },
            Rule = new StrategyRule
            {
                AllowedSymbolTypes = new[] { OptionStrategyRuleLegType.Call, OptionStrategyRuleLegType.Put },
            }
        };

        /// <inheritdoc />
        public override OptionStrategy Clone()
        {
            // The class is stateless, so a new instance is a full clone.
            return new CoveredStrangleStrategy();
        }
    }
}
