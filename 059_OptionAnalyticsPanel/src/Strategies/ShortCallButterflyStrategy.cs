/*
 * Defines a three-leg neutral strategy on calls only. It shares its description text with the
 * short put butterfly and takes its labels and image file name from StrategyTexts. Structure holds
 * the legs.
 */
namespace OptionAnalyticsPanel.Strategies
{
    using global::OptionAnalyticsPanel.Common;
    using global::OptionAnalyticsPanel.Resources;
    using global::OptionAnalyticsPanel.AdditionalScreens.Strategies.Models;
    using System.IO;
    using TradingPlatform.BusinessLayer;

    internal class ShortCallButterflyStrategy : OptionStrategy
    {
        public override string Name => StrategyTexts.ShortCallButterflyName();

        public override string GroupName => StrategyTexts.NeutralGroupName();

        public override string RelativeImagePath => Path.Combine(StrategyTexts.ImageFolder(), StrategyTexts.ShortCallButterflyImage());

        public override string Description => StrategyTexts.ButterflyDescription();

        /// <summary>
        /// A fresh structure is returned on each read. The rule admits Call symbols only.
        /// </summary>
        public override OptionStrategyStructure Structure => new()
        {
            Definition = StrategyTexts.ShortCallButterflyDefinition(),
            Rule = new()
            {
                AllowedSymbolTypes = new[] { OptionStrategyRuleLegType.Call },
            },
            Legs = new()
                {
                    new()
                    {
                        // Sells one call at offset -5, buys two calls with no offset set, and
                        // sells one call at +5. The sold quantities 1 + 1 = 2 equal the bought 2,
                        // so the call count nets to zero.
                        Quantity = 1,
                        Side = Side.Sell,
                        OptionType = OptionStrategyRuleLegType.Call,
                        ATMPriceOffset = -5,
                    },
                    new()
                    {
                        Quantity = 2,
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
                },
        };

        /// <summary>
        /// Creates a new instance; the class has no fields to copy.
        /// </summary>
        public override OptionStrategy Clone()
            => new ShortCallButterflyStrategy();
    }
}
