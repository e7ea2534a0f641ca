/*
 * Defines a four-leg iron butterfly: buy one call and one put with no offset, then sell one call
 * at offset +5 and one put at offset -5. Text values and the image path come from a.ax calls, and
 * Structure returns a freshly built structure on every read. The rule admits call and put symbols
 * and leaves UseSameATMPrice false.
 */
using global::OptionAnalyticsPanel.AdditionalScreens.Strategies.Models;
using global::OptionAnalyticsPanel.Common;
using System.Collections.Generic;
using System.IO;
using TradingPlatform.BusinessLayer;

namespace OptionAnalyticsPanel.Strategies
{
    /// <summary> Buy call and put, sell farther call and put </summary>
    internal class LongIronButterflyStrategy : OptionStrategy
    {
        /// <inheritdoc />
        public override string Name => a.ax.쓴쓰();

        /// <inheritdoc />
        public override string GroupName => a.ax.쓀쓆();

        /// <inheritdoc />
        public override string RelativeImagePath => Path.Combine(a.ax.쓴쓫(), a.ax.쓴쒶());

        /// <inheritdoc />
        public override string Description => a.ax.쓴쒛();

        /// <inheritdoc />
        public override OptionStrategyStructure Structure => new OptionStrategyStructure
        {
            Definition = a.ax.쓴쒕(),
            Legs = new List<OptionStrategyLeg>
            {
                new OptionStrategyLeg
                {
                    // Legs are ordered call pair, then put pair. The sold wings mirror each other,
                    // +5 for the call and -5 for the put, so they sit equally far on either side.
                    // ShortIronButterflyStrategy uses the same offsets with every Buy and Sell
                    // flipped.
                    Quantity = 1,
                    Side = Side.Buy,
                    OptionType = OptionStrategyRuleLegType.Call,
                },
                new OptionStrategyLeg
                {
                    Quantity = 1,
                    Side = Side.Sell,
                    OptionType = OptionStrategyRuleLegType.Call,
                    ATMPriceOffset = 5,
                },
                new OptionStrategyLeg
                {
                    Quantity = 1,
                    Side = Side.Buy,
                    OptionType = OptionStrategyRuleLegType.Put,
                },
                new OptionStrategyLeg
                {
                    Quantity = 1,
                    Side = Side.Sell,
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
            // The class is stateless, so Clone returns a new instance.
            return new LongIronButterflyStrategy();
        }
    }
}
