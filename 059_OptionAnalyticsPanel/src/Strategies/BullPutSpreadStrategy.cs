/*
 * Defines a two-leg put strategy in the bullish group. It takes every display string and the image
 * file name from StrategyTexts and exposes its legs through Structure.
 */
namespace OptionAnalyticsPanel.Strategies
{
    using global::OptionAnalyticsPanel.Common;
    using global::OptionAnalyticsPanel.Resources;
    using global::OptionAnalyticsPanel.AdditionalScreens.Strategies.Models;
    using System.IO;
    using TradingPlatform.BusinessLayer;

    internal class BullPutSpreadStrategy : OptionStrategy
    {
        public override string Name => StrategyTexts.BullPutSpreadName();

        public override string GroupName => StrategyTexts.BullishGroupName();

        public override string RelativeImagePath => Path.Combine(StrategyTexts.ImageFolder(), StrategyTexts.BullPutSpreadImage());

        public override string Description => StrategyTexts.BullPutSpreadDescription();

        /// <summary>
        /// Each read returns a newly built structure, so changes a caller makes to it are not kept.
        /// The rule allows only Put symbols.
        /// </summary>
        public override OptionStrategyStructure Structure => new()
        {
            Definition = StrategyTexts.BullPutSpreadDefinition(),
            Rule = new()
            {
                AllowedSymbolTypes = new[] { OptionStrategyRuleLegType.Put },
            },
            Legs = new()
                {
                    new()
                    {
                        // Sells one put at offset 0 and buys one put at offset -1, one unit below
                        // the sold leg. Both legs have quantity 1.
                        Quantity = 1,
                        Side = Side.Sell,
                        OptionType = OptionStrategyRuleLegType.Put,
                        ATMPriceOffset = 0,
                    },
                    new()
                    {
                        Quantity = 1,
                        Side = Side.Buy,
                        OptionType = OptionStrategyRuleLegType.Put,
                        ATMPriceOffset = -1,
                    },
                },
        };

        /// <summary>
        /// Creates a new instance rather than copying this one. There are no fields here to carry
        /// over.
        /// </summary>
        public override OptionStrategy Clone()
            => new BullPutSpreadStrategy();
    }
}
