/*
 * Defines a two-leg put strategy. Its name, group, description, definition and image path are all
 * looked up through StrategyTexts. Structure gives the leg template and Clone returns a new
 * instance.
 */
namespace OptionAnalyticsPanel.Strategies
{
    using global::OptionAnalyticsPanel.Common;
    using global::OptionAnalyticsPanel.Resources;
    using global::OptionAnalyticsPanel.AdditionalScreens.Strategies.Models;
    using System.IO;
    using TradingPlatform.BusinessLayer;

    internal class BearPutSpreadStrategy : OptionStrategy
    {
        public override string Name => StrategyTexts.BearPutSpreadName();

        public override string GroupName => StrategyTexts.BearishGroupName();

        public override string RelativeImagePath => Path.Combine(StrategyTexts.ImageFolder(), StrategyTexts.BearPutSpreadImage());

        public override string Description => StrategyTexts.BearPutSpreadDescription();

        /// <summary>
        /// The structure is rebuilt on every read because the property is expression-bodied. The
        /// rule admits only Put symbols, which matches both legs below.
        /// </summary>
        public override OptionStrategyStructure Structure => new()
        {
            Definition = StrategyTexts.BearPutSpreadDefinition(),
            Rule = new()
            {
                AllowedSymbolTypes = new[] { OptionStrategyRuleLegType.Put },
            },
            Legs = new()
                {
                    new()
                    {
                        // Buys one put at offset 0 and sells one put at offset -5, so the sold
                        // leg's offset is five units below the bought leg's.
                        Quantity = 1,
                        Side = Side.Buy,
                        OptionType = OptionStrategyRuleLegType.Put,
                        ATMPriceOffset = 0,
                    },
                    new()
                    {
                        Quantity = 1,
                        Side = Side.Sell,
                        OptionType = OptionStrategyRuleLegType.Put,
                        ATMPriceOffset = -5,
                    }
                },
        };

        public override OptionStrategy Clone()
            => new BearPutSpreadStrategy();
    }
}
