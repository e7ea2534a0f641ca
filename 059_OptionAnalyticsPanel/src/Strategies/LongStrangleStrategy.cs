/*
 * Defines a two-leg neutral strategy that buys one call and one put. It uses the long-volatility
 * definition text it shares with the long straddle, and its labels and image file name come from
 * StrategyTexts.
 */
namespace OptionAnalyticsPanel.Strategies
{
    using global::OptionAnalyticsPanel.Common;
    using global::OptionAnalyticsPanel.Resources;
    using global::OptionAnalyticsPanel.AdditionalScreens.Strategies.Models;
    using System.IO;
    using TradingPlatform.BusinessLayer;

    internal class LongStrangleStrategy : OptionStrategy
    {
        public override string Name => StrategyTexts.LongStrangleName();

        public override string GroupName => StrategyTexts.NeutralGroupName();

        public override string RelativeImagePath => Path.Combine(StrategyTexts.ImageFolder(), StrategyTexts.LongStrangleImage());

        public override string Description => StrategyTexts.LongStrangleDescription();

        /// <summary>
        /// The structure is rebuilt on every access. The rule lists Call and Put but does not set
        /// UseSameATMPrice, which is what separates it from the long straddle, whose legs are
        /// identical.
        /// </summary>
        public override OptionStrategyStructure Structure => new()
        {
            Definition = StrategyTexts.LongVolatilityDefinition(),
            Rule = new()
            {
                AllowedSymbolTypes = new[] { OptionStrategyRuleLegType.Call, OptionStrategyRuleLegType.Put },
            },
            Legs = new()
                {
                    new()
                    {
                        // Neither leg sets ATMPriceOffset, so each keeps the leg type's default
                        // value. Both legs are buys of quantity 1.
                        Quantity = 1,
                        Side = Side.Buy,
                        OptionType = OptionStrategyRuleLegType.Call,
                    },
                    new()
                    {
                        Quantity = 1,
                        Side = Side.Buy,
                        OptionType = OptionStrategyRuleLegType.Put,
                    },
                },
        };

        public override OptionStrategy Clone()
            => new LongStrangleStrategy();
    }
}
