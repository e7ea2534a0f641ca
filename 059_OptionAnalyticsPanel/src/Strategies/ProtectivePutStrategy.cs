/*
 * Defines a bullish two-leg strategy that buys the underlying and buys a put. Its display texts,
 * image path and definition text are all taken from StrategyTexts.
 */
namespace OptionAnalyticsPanel.Strategies
{
    using global::OptionAnalyticsPanel.Common;
    using global::OptionAnalyticsPanel.Resources;
    using global::OptionAnalyticsPanel.AdditionalScreens.Strategies.Models;
    using System.IO;
    using TradingPlatform.BusinessLayer;

    internal class ProtectivePutStrategy : OptionStrategy
    {
        public override string Name => StrategyTexts.ProtectivePutName();

        public override string GroupName => StrategyTexts.BullishGroupName();

        public override string RelativeImagePath => Path.Combine(StrategyTexts.ImageFolder(), StrategyTexts.ProtectivePutImage());

        public override string Description => StrategyTexts.ProtectivePutDescription();

        /// <summary>
        /// A fresh structure is constructed on every read. The rule allows Put symbols only.
        /// </summary>
        public override OptionStrategyStructure Structure => new()
        {
            Definition = StrategyTexts.ProtectivePutDefinition(),
            Rule = new()
            {
                AllowedSymbolTypes = new[] { OptionStrategyRuleLegType.Put },
            },
            Legs = new()
                {
                    new()
                    {
                        // Both legs are buys of quantity 1: first the underlying with no offset
                        // set, then a put at ATMPriceOffset 0. This mirrors the protective call,
                        // which sells the underlying and buys a call.
                        Quantity = 1,
                        Side = Side.Buy,
                        OptionType = OptionStrategyRuleLegType.Underlying,
                    },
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
            => new ProtectivePutStrategy();
    }
}
