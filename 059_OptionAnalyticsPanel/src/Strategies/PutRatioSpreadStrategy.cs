/*
 * Defines a put ratio spread: one put bought at offset 0 and two puts sold at offset -5. Text
 * values and the image path come from a.ax calls, and Structure rebuilds the structure on each
 * read.
 */
using global::OptionAnalyticsPanel.AdditionalScreens.Strategies.Models;
using global::OptionAnalyticsPanel.Common;
using System.Collections.Generic;
using System.IO;
using TradingPlatform.BusinessLayer;

namespace OptionAnalyticsPanel.Strategies
{
    /// <summary> Buy put and sell two puts </summary>
    internal class PutRatioSpreadStrategy : OptionStrategy
    {
        /// <inheritdoc />
        public override string Name => a.ax.쒇쓴();

        /// <inheritdoc />
        public override string GroupName => a.ax.쓀쓟();

        /// <inheritdoc />
        public override string RelativeImagePath => Path.Combine(a.ax.쓴쓫(), a.ax.쒇쒇());

        /// <inheritdoc />
        public override string Description => a.ax.쒇쑻();

        /// <inheritdoc />
        public override OptionStrategyStructure Structure => new OptionStrategyStructure
        {
            Definition = a.ax.쒇쒁(),
            Legs = new List<OptionStrategyLeg>
            {
                new OptionStrategyLeg
                {
                    // Buying 1 and selling 2 leaves one net short put below the long one. The -5
                    // offset differs from the call ratio spread, which places its sold calls at
                    // offset 1.
                    Quantity = 1,
                    Side = Side.Buy,
                    OptionType = OptionStrategyRuleLegType.Put,
                    ATMPriceOffset = 0,
                },
                new OptionStrategyLeg
                {
                    Quantity = 2,
                    Side = Side.Sell,
                    OptionType = OptionStrategyRuleLegType.Put,
                    ATMPriceOffset = -5,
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
            // The class is stateless, so Clone returns a new instance.
            return new PutRatioSpreadStrategy();
        }
    }
}
