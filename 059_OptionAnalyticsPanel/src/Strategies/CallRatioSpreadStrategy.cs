/*
 * Defines a call ratio spread: one call bought at offset 0 and two calls sold at offset 1. Text
 * values and the image path come from a.ax calls, and Structure produces a new
 * OptionStrategyStructure on every read. The rule admits call symbols only.
 */
using global::OptionAnalyticsPanel.AdditionalScreens.Strategies.Models;
using global::OptionAnalyticsPanel.Common;
using System.Collections.Generic;
using System.IO;
using TradingPlatform.BusinessLayer;

namespace OptionAnalyticsPanel.Strategies
{
    /// <summary> Buy call and sell two calls </summary>
    internal class CallRatioSpreadStrategy : OptionStrategy
    {
        /// <inheritdoc />
        public override string Name => a.ax.쓴쓙();

        /// <inheritdoc />
        public override string GroupName => a.ax.쓀쒪();

        /// <inheritdoc />
        public override string RelativeImagePath => Path.Combine(a.ax.쓴쓫(), a.ax.쓴쒔());

        /// <inheritdoc />
        public override string Description => a.ax.쓴쒾();

        /// <inheritdoc />
        public override OptionStrategyStructure Structure => new OptionStrategyStructure
        {
            Definition = a.ax.쓴쒃(),
            Legs = new List<OptionStrategyLeg>
            {
                new OptionStrategyLeg
                {
                    // Quantities are unequal: buying 1 and selling 2 leaves one net short call
                    // above the long one. That unequal count is what separates this strategy from
                    // the one-for-one bull call spread.
                    Quantity = 1,
                    Side = Side.Buy,
                    OptionType = OptionStrategyRuleLegType.Call,
                    ATMPriceOffset = 0,
                },
                new OptionStrategyLeg
                {
                    Quantity = 2,
                    Side = Side.Sell,
                    OptionType = OptionStrategyRuleLegType.Call,
                    ATMPriceOffset = 1,
                },
            },
            Rule = new StrategyRule
            {
                AllowedSymbolTypes = new[] { OptionStrategyRuleLegType.Call },
            }
        };

        /// <inheritdoc />
        public override OptionStrategy Clone()
        {
            // There is nothing to copy, so a new instance is returned.
            return new CallRatioSpreadStrategy();
        }
    }
}
