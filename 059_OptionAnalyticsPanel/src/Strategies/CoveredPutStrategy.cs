/*
 * Defines a covered put: one short underlier and one short put at ATM offset 0. Text values and
 * the image path come from a.ax calls. Structure builds a new OptionStrategyStructure on every
 * read, so callers never share leg objects.
 */
using global::OptionAnalyticsPanel.AdditionalScreens.Strategies.Models;
using global::OptionAnalyticsPanel.Common;
using System.Collections.Generic;
using System.IO;
using TradingPlatform.BusinessLayer;

namespace OptionAnalyticsPanel.Strategies
{
    /// <summary> Sell underlying and sell put </summary>
    internal class CoveredPutStrategy : OptionStrategy
    {
        /// <inheritdoc />
        public override string Name => a.ax.쓴쓟();

        /// <inheritdoc />
        public override string GroupName => a.ax.쓀쓟();

        /// <inheritdoc />
        public override string RelativeImagePath => Path.Combine(a.ax.쓴쓫(), a.ax.쓴쒣());

        /// <inheritdoc />
        public override string Description => a.ax.쓴쓆();

        /// <inheritdoc />
        public override OptionStrategyStructure Structure => new OptionStrategyStructure
        {
            Definition = a.ax.쓴쓲(),
            Legs = new List<OptionStrategyLeg>
            {
                new OptionStrategyLeg
                {
                    // Both legs are sells of quantity 1: the short underlier comes first, then the
                    // short put, and the put sets offset 0 explicitly.
                    Quantity = 1,
                    Side = Side.Sell,
                    OptionType = OptionStrategyRuleLegType.Underlier,
                },
                new OptionStrategyLeg
                {
                    Quantity = 1,
                    Side = Side.Sell,
                    OptionType = OptionStrategyRuleLegType.Put,
                    ATMPriceOffset = 0,
                },
            },
            Rule = new StrategyRule
            {
                AllowedSymbolTypes = new[] { default(OptionStrategyRuleLegType) },
            }
        };

        /// <inheritdoc />
        public override OptionStrategy Clone()
        {
            // The class has no fields, so a new instance is an exact clone.
            return new CoveredPutStrategy();
        }
    }
}
