/*
 * Defines a two-leg neutral strategy that sells one call and one put. It shares its straddle
 * description with the long straddle and its short-volatility definition with the short strangle.
 */
namespace OptionAnalyticsPanel.Strategies
{
    using global::OptionAnalyticsPanel.Common;
    using global::OptionAnalyticsPanel.Resources;
    using global::OptionAnalyticsPanel.AdditionalScreens.Strategies.Models;
    using System.IO;
    using TradingPlatform.BusinessLayer;

    internal class ShortStraddleStrategy : OptionStrategy
    {
        public override string Name => StrategyTexts.ShortStraddleName();

        public override string GroupName => StrategyTexts.NeutralGroupName();

        public override string RelativeImagePath => Path.Combine(StrategyTexts.ImageFolder(), StrategyTexts.ShortStraddleImage());

        public override string Description => StrategyTexts.StraddleDescription();

        /// <summary>
        /// The structure is built anew on every read. UseSameATMPrice is true here but unset in the
        /// short strangle. Apart from that flag and the name, image and description texts, the two
        /// strategies' structures match.
        /// </summary>
        public override OptionStrategyStructure Structure => new()
        {
            Definition = StrategyTexts.ShortVolatilityDefinition(),
            Rule = new()
            {
                AllowedSymbolTypes = new[] { OptionStrategyRuleLegType.Call, OptionStrategyRuleLegType.Put },
                UseSameATMPrice = true,
            },
            Legs = new()
                {
                    new()
                    {
                        // Both legs are sells of quantity 1 with no ATMPriceOffset set.
                        Quantity = 1,
                        Side = Side.Sell,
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
            => new ShortStraddleStrategy();
    }
}
