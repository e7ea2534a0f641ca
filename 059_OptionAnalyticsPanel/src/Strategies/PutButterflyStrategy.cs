/*
 * Defines a three-leg put butterfly with quantities 1, 2 and 1, all of them puts. Text values and
 * the image path come from a.ax calls. Structure builds a new structure each time it is read, so
 * callers get independent leg lists.
 */
using global::OptionAnalyticsPanel.AdditionalScreens.Strategies.Models;
using global::OptionAnalyticsPanel.Common;
using System.Collections.Generic;
using System.IO;
using TradingPlatform.BusinessLayer;

namespace OptionAnalyticsPanel.Strategies
{
    /// <summary> Put butterfly strategy </summary>
    internal class PutButterflyStrategy : OptionStrategy
    {
        /// <inheritdoc />
        public override string Name => a.ax.쒇쓺();

        /// <inheritdoc />
        public override string GroupName => a.ax.쓀쒣();

        /// <inheritdoc />
        public override string RelativeImagePath => Path.Combine(a.ax.쓴쓫(), a.ax.쒇쓠());

        /// <inheritdoc />
        public override string Description => a.ax.쓴쒰();

        /// <inheritdoc />
        public override OptionStrategyStructure Structure => new OptionStrategyStructure
        {
            Definition = a.ax.쒇쒤(),
            Legs = new List<OptionStrategyLeg>
            {
                new OptionStrategyLeg
                {
                    // The bought wings sit at offsets -5 and +5, and the middle put, sold twice,
                    // sets no offset. Buys total 2 and sells total 2, matching the call butterfly
                    // leg for leg with puts in place of calls.
                    Quantity = 1,
                    Side = Side.Buy,
                    OptionType = OptionStrategyRuleLegType.Put,
                    ATMPriceOffset = -5,
                },
                new OptionStrategyLeg
                {
                    Quantity = 2,
                    Side = Side.Sell,
                    OptionType = OptionStrategyRuleLegType.Put,
                },
                new OptionStrategyLeg
                {
                    Quantity = 1,
                    Side = Side.Buy,
                    OptionType = OptionStrategyRuleLegType.Put,
                    ATMPriceOffset = 5,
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
            // There are no fields to copy, so a new instance is the clone.
            return new PutButterflyStrategy();
        }
    }
}
