/*
 * Defines a single-leg bearish strategy that sells one call. Its labels, definition and image file
 * name are all looked up through StrategyTexts.
 */
namespace OptionAnalyticsPanel.Strategies
{
    using global::OptionAnalyticsPanel.Common;
    using global::OptionAnalyticsPanel.Resources;
    using global::OptionAnalyticsPanel.AdditionalScreens.Strategies.Models;
    using System.IO;
    using TradingPlatform.BusinessLayer;

    internal class ShortCallStrategy : OptionStrategy
    {
        public override string Name => StrategyTexts.ShortCallName();

        public override string GroupName => StrategyTexts.BearishGroupName();

        public override string RelativeImagePath => Path.Combine(StrategyTexts.ImageFolder(), StrategyTexts.ShortCallImage());

        public override string Description => StrategyTexts.ShortCallDescription();

        /// <summary>
        /// The property is expression-bodied, so each read gives a new structure with one leg: sell
        /// quantity 1 of a call at ATMPriceOffset 0. The rule allows Call symbols only.
        /// </summary>
        public override OptionStrategyStructure Structure => new()
        {
            Definition = StrategyTexts.ShortCallDefinition(),
            Rule = new()
            {
                AllowedSymbolTypes = new[] { OptionStrategyRuleLegType.Call },
            },
            Legs = new()
                {
                    new()
                    {
                        Quantity = 1,
                        Side = Side.Sell,
                        OptionType = OptionStrategyRuleLegType.Call,
                        ATMPriceOffset = 0,
                    },
                },
        };

        /// <summary>
        /// Clone creates a new instance; the class keeps no fields of its own to copy.
        /// </summary>
        public override OptionStrategy Clone()
            => new ShortCallStrategy();
    }
}
