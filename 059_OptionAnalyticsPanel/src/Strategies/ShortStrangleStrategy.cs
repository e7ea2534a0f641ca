/*
 * Defines a two-leg neutral strategy that sells a call and a put. It reuses the short-volatility
 * definition text of the short straddle and takes its other labels from StrategyTexts.
 */
namespace OptionAnalyticsPanel.Strategies
{
    using global::OptionAnalyticsPanel.Common;
    using global::OptionAnalyticsPanel.Resources;
    using global::OptionAnalyticsPanel.AdditionalScreens.Strategies.Models;
    using System.IO;
    using TradingPlatform.BusinessLayer;

    internal class ShortStrangleStrategy : OptionStrategy
    {
        public override string Name => StrategyTexts.ShortStrangleName();

        public override string GroupName => StrategyTexts.NeutralGroupName();

        public override string RelativeImagePath => Path.Combine(StrategyTexts.ImageFolder(), StrategyTexts.ShortStrangleImage());

        public override string Description => StrategyTexts.ShortStrangleDescription();

        /// <summary>
        /// Each read returns a new structure. The rule lists Call and Put without setting
        /// UseSameATMPrice. That flag is the only difference from the short straddle's structure,
        /// since the definition and legs match.
        /// </summary>
        public override OptionStrategyStructure Structure => new()
        {
            Definition = StrategyTexts.ShortVolatilityDefinition(),
            Rule = new()
            {
                AllowedSymbolTypes = new[] { OptionStrategyRuleLegType.Call, OptionStrategyRuleLegType.Put },
            },
            Legs = new()
                {
                    new()
                    {
                        // Both legs sell quantity 1 and leave ATMPriceOffset at the leg type's
                        // default.
                        Quantity = 1,
                        Side = Side.Sell,
                        OptionType = OptionStrategyRuleLegType.Call,
                    },
                    new()
                    {
                        Quantity = 1,
                        Side = Side.Sell,
                        OptionType = OptionStrategyRuleLegType.Put,
                    },
                },
        };

        public override OptionStrategy Clone()
            => new ShortStrangleStrategy();
    }
}
