/*
 * Defines a two-leg neutral strategy that buys a call and a put. It shares the long-volatility
 * definition text with the long strangle and the straddle description with the short straddle.
 */
namespace OptionAnalyticsPanel.Strategies
{
    using global::OptionAnalyticsPanel.Common;
    using global::OptionAnalyticsPanel.Resources;
    using global::OptionAnalyticsPanel.AdditionalScreens.Strategies.Models;
    using System.IO;
    using TradingPlatform.BusinessLayer;

    internal class LongStraddleStrategy : OptionStrategy
    {
        public override string Name => StrategyTexts.LongStraddleName();

        public override string GroupName => StrategyTexts.NeutralGroupName();

        public override string RelativeImagePath => Path.Combine(StrategyTexts.ImageFolder(), StrategyTexts.LongStraddleImage());

        public override string Description => StrategyTexts.StraddleDescription();

        /// <summary>
        /// A new structure is built on each read. UseSameATMPrice is true here, while the long
        /// strangle has the same two legs and leaves it unset. That flag is the only difference
        /// between their rules.
        /// </summary>
        public override OptionStrategyStructure Structure => new()
        {
            Definition = StrategyTexts.LongVolatilityDefinition(),
            Rule = new()
            {
                AllowedSymbolTypes = new[] { OptionStrategyRuleLegType.Call, OptionStrategyRuleLegType.Put },
                UseSameATMPrice = true,
            },
            Legs = new()
                {
                    new()
                    {
                        // Both legs are buys of quantity 1, and neither sets an ATMPriceOffset.
                        Quantity = 1,
                        Side = Side.Buy,
                        OptionType = OptionStrategyRuleLegType.Call,
                    },
                    new()
                    {
                        Quantity = 1,
                        Side = Side.Buy,
                        OptionType = OptionStrategyRuleLegType.Put,
                    },
                },
        };

        public override OptionStrategy Clone()
            => new LongStraddleStrategy();
    }
}
