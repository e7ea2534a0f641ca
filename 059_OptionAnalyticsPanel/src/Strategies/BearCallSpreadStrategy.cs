/*
 * Defines a two-leg strategy for the strategies screen. Its display texts and image path come from
 * StrategyTexts, and Structure supplies the leg template that consumers read. Clone hands out a
 * fresh instance.
 */
namespace OptionAnalyticsPanel.Strategies
{
    using global::OptionAnalyticsPanel.Common;
    using global::OptionAnalyticsPanel.Resources;
    using global::OptionAnalyticsPanel.AdditionalScreens.Strategies.Models;
    using System.IO;
    using TradingPlatform.BusinessLayer;

    internal class BearCallSpreadStrategy : OptionStrategy
    {
        public override string Name => StrategyTexts.BearCallSpreadName();

        public override string GroupName => StrategyTexts.BearishGroupName();

        public override string RelativeImagePath => Path.Combine(StrategyTexts.ImageFolder(), StrategyTexts.BearCallSpreadImage());

        public override string Description => StrategyTexts.BearCallSpreadDescription();

        /// <summary>
        /// This is an expression-bodied property, so each read builds a new structure object. A
        /// caller that edits the returned legs or rule does not change what the next read returns.
        /// AllowedSymbolTypes here lists both Call and Put.
        /// </summary>
        public override OptionStrategyStructure Structure => new()
        {
            Definition = StrategyTexts.BearCallSpreadDefinition(),
            Rule = new()
            {
                AllowedSymbolTypes = new[] { OptionStrategyRuleLegType.Call, OptionStrategyRuleLegType.Put },
            },
            Legs = new()
                {
                    new()
                    {
                        // Legs in order: sell one call at offset 0, then buy one call at offset 5.
                        // Both legs have quantity 1.
                        Quantity = 1,
                        Side = Side.Sell,
                        OptionType = OptionStrategyRuleLegType.Call,
                        ATMPriceOffset = 0,
                    },
                    new()
                    {
                        Quantity = 1,
                        Side = Side.Buy,
                        OptionType = OptionStrategyRuleLegType.Call,
                        ATMPriceOffset = 5,
                    },
                },
        };

        /// <summary>
        /// Builds a new instance instead of copying this one. The class declares no fields of its
        /// own, so the result gives the same texts and structure.
        /// </summary>
        public override OptionStrategy Clone()
            => new BearCallSpreadStrategy();
    }
}
