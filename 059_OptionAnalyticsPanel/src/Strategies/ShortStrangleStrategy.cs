namespace OptionAnalyticsPanel.Strategies
{
    using global::OptionAnalyticsPanel.Resources;
    using global::OptionAnalyticsPanel.Strategies.Common;
    using System.IO;
    using TradingPlatform.BusinessLayer;

    /// <summary>
    /// Neutral template that sells one call and one put, the same legs as ShortStraddleStrategy.
    /// </summary>
    internal class ShortStrangleStrategy : OptionStrategy
    {
        public override string Name => StrategyTexts.ShortStrangleName();

        public override string GroupName => StrategyTexts.NeutralGroupName();

        public override string RelativeImagePath => Path.Combine(StrategyTexts.ImageFolder(), StrategyTexts.ShortStrangleImage());

        public override string Description => StrategyTexts.ShortStrangleDescription();

        /// <summary>
        /// Unlike the short straddle, this rule leaves UseSameATMPrice unset. It reuses
        /// ShortVolatilityDefinition.
        /// </summary>
        public override StrategyStructure Structure => new()
        {
            Definition = StrategyTexts.ShortVolatilityDefinition(),
            Rule = new()
            {
                AllowedSymbolTypes = new[] { OptionSymbolType.Call, OptionSymbolType.Put },
            },
            Legs = new()
                {
                    new()
                    {
                        // Neither leg sets an offset; call comes first, then put.
                        Quantity = 1,
                        Side = Side.Sell,
                        OptionType = OptionSymbolType.Call,
                    },
                    new()
                    {
                        Quantity = 1,
                        Side = Side.Sell,
                        OptionType = OptionSymbolType.Put,
                    },
                },
        };

        public override OptionStrategy CreateInstance()
            => new ShortStrangleStrategy();
    }
}
