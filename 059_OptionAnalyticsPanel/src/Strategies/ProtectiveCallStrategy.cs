/*
 * Defines a bearish two-leg strategy that pairs a sold underlying leg with a bought call. Texts
 * and the image file name come from StrategyTexts, and Structure returns the leg template.
 */
namespace OptionAnalyticsPanel.Strategies
{
    using global::OptionAnalyticsPanel.Common;
    using global::OptionAnalyticsPanel.Resources;
    using global::OptionAnalyticsPanel.AdditionalScreens.Strategies.Models;
    using System.IO;
    using TradingPlatform.BusinessLayer;

    internal class ProtectiveCallStrategy : OptionStrategy
    {
        public override string Name => StrategyTexts.ProtectiveCallName();

        public override string GroupName => StrategyTexts.BearishGroupName();

        public override string RelativeImagePath => Path.Combine(StrategyTexts.ImageFolder(), StrategyTexts.ProtectiveCallImage());

        public override string Description => StrategyTexts.ProtectiveCallDescription();

        /// <summary>
        /// Each read builds a new structure, so caller edits are not kept. The rule's
        /// AllowedSymbolTypes lists only Call.
        /// </summary>
        public override OptionStrategyStructure Structure => new()
        {
            Definition = StrategyTexts.ProtectiveCallDefinition(),
            Rule = new()
            {
                AllowedSymbolTypes = new[] { OptionStrategyRuleLegType.Call },
            },
            Legs = new()
                {
                    new()
                    {
                        // The first leg sells quantity 1 of the underlying and sets no
                        // ATMPriceOffset. The second leg buys one call at offset 0.
                        Quantity = 1,
                        Side = Side.Sell,
                        OptionType = OptionStrategyRuleLegType.Underlying,
                    },
                    new()
                    {
                        Quantity = 1,
                        Side = Side.Buy,
                        OptionType = OptionStrategyRuleLegType.Call,
                        ATMPriceOffset = 0,
                    },
                },
        };

        public override OptionStrategy Clone()
            => new ProtectiveCallStrategy();
    }
}
