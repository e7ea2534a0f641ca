/*
 * Defines a four-leg short iron butterfly: sell one call and one put with no offset, then buy one
 * call at offset +5 and one put at offset -5. Text values and the image path come from a.ax calls,
 * and every read of Structure builds a new structure. The rule admits call and put symbols and
 * leaves UseSameATMPrice false.
 */
using global::OptionAnalyticsPanel.AdditionalScreens.Strategies.Models;
using global::OptionAnalyticsPanel.Common;
using System.Collections.Generic;
using System.IO;
using TradingPlatform.BusinessLayer;

namespace OptionAnalyticsPanel.Strategies
{
    /// <summary> Sell call and put, buy farther call and put </summary>
    internal class ShortIronButterflyStrategy : OptionStrategy
    {
        /// <inheritdoc />
        public override string Name => a.ax.쓴쓋();

        /// <inheritdoc />
        public override string GroupName => a.ax.쓀쒣();

        /// <inheritdoc />
        public override string RelativeImagePath => Path.Combine(a.ax.쓴쓫(), a.ax.쒇쒵());

        /// <inheritdoc />
        public override string Description => a.ax.쒇쓢();

        /// <inheritdoc />
        public override OptionStrategyStructure Structure => new OptionStrategyStructure
        {
            Definition = a.ax.쒇쓀(),
            Legs = new List<OptionStrategyLeg>
            {
                new OptionStrategyLeg
                {
                    // Legs run call pair, then put pair, in the same order and with the same
                    // offsets as LongIronButterflyStrategy but with each Buy and Sell swapped. The
                    // bought wings therefore sit equally far above and below, at +5 and -5.
                    Quantity = 1,
                    Side = Side.Sell,
                    OptionType = OptionStrategyRuleLegType.Call,
                },
                new OptionStrategyLeg
                {
                    Quantity = 1,
                    Side = Side.Buy,
                    OptionType = OptionStrategyRuleLegType.Call,
                    ATMPriceOffset = 5,
                },
                new OptionStrategyLeg
                {
                    Quantity = 1,
                    Side = Side.Sell,
                    OptionType = OptionStrategyRuleLegType.Put,
                },
                new OptionStrategyLeg
                {
                    Quantity = 1,
                    Side = Side.Buy,
                    OptionType = OptionStrategyRuleLegType.Put,
                    ATMPriceOffset = -5,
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
            // The class has no fields, so Clone just returns a new instance.
            return new ShortIronButterflyStrategy();
        }
    }
}
