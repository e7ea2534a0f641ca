/*
 * Defines a bearish three-leg strategy that combines a sold underlying with a sold put and a
 * bought call. Labels and the image path come from StrategyTexts, and Structure returns the leg
 * template.
 */
namespace OptionAnalyticsPanel.Strategies
{
    using global::OptionAnalyticsPanel.Common;
    using global::OptionAnalyticsPanel.Resources;
    using global::OptionAnalyticsPanel.AdditionalScreens.Strategies.Models;
    using System.IO;
    using TradingPlatform.BusinessLayer;

    internal class ShortCollarStrategy : OptionStrategy
    {
        public override string Name => StrategyTexts.ShortCollarName();

        public override string GroupName => StrategyTexts.BearishGroupName();

        public override string RelativeImagePath => Path.Combine(StrategyTexts.ImageFolder(), StrategyTexts.ShortCollarImage());

        public override string Description => StrategyTexts.ShortCollarDescription();

        /// <summary>
        /// The structure is rebuilt on every read, so edits a caller makes do not carry into the
        /// next read. The rule lists both Put and Call.
        /// </summary>
        public override OptionStrategyStructure Structure => new()
        {
            Definition = StrategyTexts.ShortCollarDefinition(),
            Rule = new()
            {
                AllowedSymbolTypes = new[] { OptionStrategyRuleLegType.Put, OptionStrategyRuleLegType.Call },
            },
            Legs = new()
                {
                    new()
                    {
                        // Sells the underlying with no offset set, sells one put at offset 0, and
                        // buys one call at offset 5. The bought call's offset is therefore five
                        // units above the sold put's.
                        Quantity = 1,
                        Side = Side.Sell,
                        OptionType = OptionStrategyRuleLegType.Underlying,
                    },
                    new()
                    {
                        Quantity = 1,
                        Side = Side.Sell,
                        OptionType = OptionStrategyRuleLegType.Put,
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

        public override OptionStrategy Clone()
            => new ShortCollarStrategy();
    }
}
