/*
 * Defines a four-leg strategy in the combination group that mixes calls and puts. Names and texts
 * come from StrategyTexts, and the image path joins the shared image folder with this strategy's
 * file name. Structure holds the leg template, and Clone returns a fresh instance.
 */
namespace OptionAnalyticsPanel.Strategies
{
    using global::OptionAnalyticsPanel.Common;
    using global::OptionAnalyticsPanel.Resources;
    using global::OptionAnalyticsPanel.AdditionalScreens.Strategies.Models;
    using System.IO;
    using TradingPlatform.BusinessLayer;

    internal class IronButterflyStrategy : OptionStrategy
    {
        public override string Name => StrategyTexts.IronButterflyName();

        public override string GroupName => StrategyTexts.CombinationGroupName();

        public override string RelativeImagePath => Path.Combine(StrategyTexts.ImageFolder(), StrategyTexts.IronButterflyImage());

        public override string Description => StrategyTexts.IronButterflyDescription();

        /// <summary>
        /// A new structure is built on each access, so a caller can change the returned object
        /// without affecting later reads. The rule allows both Call and Put symbols because the
        /// legs use each.
        /// </summary>
        public override OptionStrategyStructure Structure => new()
        {
            Definition = StrategyTexts.IronButterflyDefinition(),
            Rule = new()
            {
                AllowedSymbolTypes = new[] { OptionStrategyRuleLegType.Call, OptionStrategyRuleLegType.Put },
            },
            Legs = new()
                {
                    new()
                    {
                        // Legs in order: sell a call with no ATMPriceOffset set, buy a call at +5,
                        // sell a put with no offset set, buy a put at -5. The unset legs keep the
                        // leg type's default offset, and every leg has quantity 1.
                        Quantity = 1,
                        Side = Side.Sell,
                        OptionType = OptionStrategyRuleLegType.Call,
                    },
                    new()
                    {
                        Quantity = 1,
                        Side = Side.Buy,
                        OptionType = OptionStrategyRuleLegType.Call,
                        ATMPriceOffset = 5,
                    },
                    new()
                    {
                        Quantity = 1,
                        Side = Side.Sell,
                        OptionType = OptionStrategyRuleLegType.Put,
                    },
                    new()
                    {
                        Quantity = 1,
                        Side = Side.Buy,
                        OptionType = OptionStrategyRuleLegType.Put,
                        ATMPriceOffset = -5,
                    },
                },
        };

        public override OptionStrategy Clone()
            => new IronButterflyStrategy();
    }
}
