/*
 * Defines a three-leg combination strategy: a sold underlying, a bought call and a sold put. Every
 * label and the image file name are read from StrategyTexts. Structure describes the legs, and
 * Clone yields a new instance.
 */
namespace OptionAnalyticsPanel.Strategies
{
    using global::OptionAnalyticsPanel.Common;
    using global::OptionAnalyticsPanel.Resources;
    using global::OptionAnalyticsPanel.AdditionalScreens.Strategies.Models;
    using System.IO;
    using TradingPlatform.BusinessLayer;

    internal class ReversalStrategy : OptionStrategy
    {
        public override string Name => StrategyTexts.ReversalName();

        public override string GroupName => StrategyTexts.CombinationGroupName();

        public override string RelativeImagePath => Path.Combine(StrategyTexts.ImageFolder(), StrategyTexts.ReversalImage());

        public override string Description => StrategyTexts.ReversalDescription();

        /// <summary>
        /// A new structure is built for each read. UseSameATMPrice is true, as in the straddles,
        /// and the rule lists Call and Put.
        /// </summary>
        public override OptionStrategyStructure Structure => new()
        {
            Definition = StrategyTexts.ReversalDefinition(),
            Rule = new()
            {
                AllowedSymbolTypes = new[] { OptionStrategyRuleLegType.Call, OptionStrategyRuleLegType.Put },
                UseSameATMPrice = true,
            },
            Legs = new()
                {
                    new()
                    {
                        // The underlying leg is sold, the call is bought and the put is sold, each
                        // with quantity 1. None of the three legs sets ATMPriceOffset.
                        Quantity = 1,
                        Side = Side.Sell,
                        OptionType = OptionStrategyRuleLegType.Underlying,
                    },
                    new()
                    {
                        Quantity = 1,
                        Side = Side.Buy,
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
            => new ReversalStrategy();
    }
}
