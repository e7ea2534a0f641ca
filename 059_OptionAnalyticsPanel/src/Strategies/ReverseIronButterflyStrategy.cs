/*
 * Defines a four-leg neutral strategy that mixes calls and puts, with labels and the image path
 * from StrategyTexts. Its legs mirror the iron butterfly's with every Side flipped, keeping the
 * same types, quantities, offsets and list order.
 */
namespace OptionAnalyticsPanel.Strategies
{
    using global::OptionAnalyticsPanel.Common;
    using global::OptionAnalyticsPanel.Resources;
    using global::OptionAnalyticsPanel.AdditionalScreens.Strategies.Models;
    using System.IO;
    using TradingPlatform.BusinessLayer;

    internal class ReverseIronButterflyStrategy : OptionStrategy
    {
        public override string Name => StrategyTexts.ReverseIronButterflyName();

        public override string GroupName => StrategyTexts.NeutralGroupName();

        public override string RelativeImagePath => Path.Combine(StrategyTexts.ImageFolder(), StrategyTexts.ReverseIronButterflyImage());

        public override string Description => StrategyTexts.ReverseIronButterflyDescription();

        /// <summary>
        /// The structure is built anew on every access. The rule allows Call and Put and does not
        /// set UseSameATMPrice.
        /// </summary>
        public override OptionStrategyStructure Structure => new()
        {
            Definition = StrategyTexts.ReverseIronButterflyDefinition(),
            Rule = new()
            {
                AllowedSymbolTypes = new[] { OptionStrategyRuleLegType.Call, OptionStrategyRuleLegType.Put },
            },
            Legs = new()
                {
                    new()
                    {
                        // Buys a call and a put with no ATMPriceOffset set, and sells a call at +5
                        // and a put at -5. Every leg has quantity 1, and the list order is call,
                        // call, put, put.
                        Quantity = 1,
                        Side = Side.Buy,
                        OptionType = OptionStrategyRuleLegType.Call,
                    },
                    new()
                    {
                        Quantity = 1,
                        Side = Side.Sell,
                        OptionType = OptionStrategyRuleLegType.Call,
                        ATMPriceOffset = 5,
                    },
                    new()
                    {
                        Quantity = 1,
                        Side = Side.Buy,
                        OptionType = OptionStrategyRuleLegType.Put,
                    },
                    new()
                    {
                        Quantity = 1,
                        Side = Side.Sell,
                        OptionType = OptionStrategyRuleLegType.Put,
                        ATMPriceOffset = -5,
                    },
                },
        };

        /// <summary>
        /// Returns a new object instead of copying this one. No instance fields are declared here,
        /// so nothing else needs carrying over.
        /// </summary>
        public override OptionStrategy Clone()
            => new ReverseIronButterflyStrategy();
    }
}
