/*
 * Defines a single-leg bullish strategy that sells one put, with its labels and image file name
 * taken from StrategyTexts.
 */
namespace OptionAnalyticsPanel.Strategies
{
    using global::OptionAnalyticsPanel.Common;
    using global::OptionAnalyticsPanel.Resources;
    using global::OptionAnalyticsPanel.AdditionalScreens.Strategies.Models;
    using System.IO;
    using TradingPlatform.BusinessLayer;

    internal class ShortPutStrategy : OptionStrategy
    {
        public override string Name => StrategyTexts.ShortPutName();

        public override string GroupName => StrategyTexts.BullishGroupName();

        /// <summary>
        /// Joins the shared image folder with this strategy's image file name using Path.Combine.
        /// </summary>
        public override string RelativeImagePath => Path.Combine(StrategyTexts.ImageFolder(), StrategyTexts.ShortPutImage());

        public override string Description => StrategyTexts.ShortPutDescription();

        /// <summary>
        /// Each access builds a new structure whose only leg sells quantity 1 of a put at
        /// ATMPriceOffset 0. The rule allows Put symbols only.
        /// </summary>
        public override OptionStrategyStructure Structure => new()
        {
            Definition = StrategyTexts.ShortPutDefinition(),
            Rule = new()
            {
                AllowedSymbolTypes = new[] { OptionStrategyRuleLegType.Put },
            },
            Legs = new()
                {
                    new()
                    {
                        Quantity = 1,
                        Side = Side.Sell,
                        OptionType = OptionStrategyRuleLegType.Put,
                        ATMPriceOffset = 0,
                    },
                },
        };

        /// <summary>
        /// Clone returns a new instance; there are no fields here to copy.
        /// </summary>
        public override OptionStrategy Clone()
            => new ShortPutStrategy();
    }
}
