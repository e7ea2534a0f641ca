/*
 * Defines a single-leg bearish strategy: one bought put. Display texts and the image file name
 * come from StrategyTexts, Structure returns the leg template, and Clone returns a fresh instance.
 */
namespace OptionAnalyticsPanel.Strategies
{
    using global::OptionAnalyticsPanel.Common;
    using global::OptionAnalyticsPanel.Resources;
    using global::OptionAnalyticsPanel.AdditionalScreens.Strategies.Models;
    using System.IO;
    using TradingPlatform.BusinessLayer;

    internal class LongPutStrategy : OptionStrategy
    {
        public override string Name => StrategyTexts.LongPutName();

        public override string GroupName => StrategyTexts.BearishGroupName();

        public override string RelativeImagePath => Path.Combine(StrategyTexts.ImageFolder(), StrategyTexts.LongPutImage());

        public override string Description => StrategyTexts.LongPutDescription();

        /// <summary>
        /// The property is expression-bodied, so every read constructs a new structure with a
        /// one-element leg list. That leg buys quantity 1 of a put at ATMPriceOffset 0, and the
        /// rule allows Put symbols only.
        /// </summary>
        public override OptionStrategyStructure Structure => new()
        {
            Definition = StrategyTexts.LongPutDefinition(),
            Rule = new()
            {
                AllowedSymbolTypes = new[] { OptionStrategyRuleLegType.Put },
            },
            Legs = new()
                {
                    new()
                    {
                        Quantity = 1,
                        Side = Side.Buy,
                        OptionType = OptionStrategyRuleLegType.Put,
                        ATMPriceOffset = 0,
                    },
                },
        };

        public override OptionStrategy Clone()
            => new LongPutStrategy();
    }
}
