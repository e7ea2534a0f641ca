/*
 * Defines a bullish two-leg strategy that buys a call and sells a put. Display texts and the image
 * file name come from StrategyTexts, Structure gives the leg template, and Clone returns a new
 * instance.
 */
namespace OptionAnalyticsPanel.Strategies
{
    using global::OptionAnalyticsPanel.Common;
    using global::OptionAnalyticsPanel.Resources;
    using global::OptionAnalyticsPanel.AdditionalScreens.Strategies.Models;
    using System.IO;
    using TradingPlatform.BusinessLayer;

    internal class SyntheticLongStrategy : OptionStrategy
    {
        public override string Name => StrategyTexts.SyntheticLongName();

        public override string GroupName => StrategyTexts.BullishGroupName();

        public override string RelativeImagePath => Path.Combine(StrategyTexts.ImageFolder(), StrategyTexts.SyntheticLongImage());

        public override string Description => StrategyTexts.SyntheticLongDescription();

        /// <summary>
        /// The structure is rebuilt on every access. The rule allows Call and Put but does not set
        /// UseSameATMPrice, unlike the reversal and the straddles. Here both legs instead set
        /// ATMPriceOffset to 0 explicitly.
        /// </summary>
        public override OptionStrategyStructure Structure => new()
        {
            Definition = StrategyTexts.SyntheticLongDefinition(),
            Rule = new()
            {
                AllowedSymbolTypes = new[] { OptionStrategyRuleLegType.Call, OptionStrategyRuleLegType.Put },
            },
            Legs = new()
                {
                    new()
                    {
                        // Leg one buys one call and leg two sells one put, each with quantity 1 at
                        // offset 0.
                        Quantity = 1,
                        Side = Side.Buy,
                        OptionType = OptionStrategyRuleLegType.Call,
                        ATMPriceOffset = 0,
                    },
                    new()
                    {
                        Quantity = 1,
                        Side = Side.Sell,
                        OptionType = OptionStrategyRuleLegType.Put,
                        ATMPriceOffset = 0,
                    },
                },
        };

        public override OptionStrategy Clone()
            => new SyntheticLongStrategy();
    }
}
