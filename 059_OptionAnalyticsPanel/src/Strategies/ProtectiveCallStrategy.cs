namespace OptionAnalyticsPanel.Strategies
{
    using global::OptionAnalyticsPanel.Resources;
    using global::OptionAnalyticsPanel.Strategies.Common;
    using System.IO;
    using TradingPlatform.BusinessLayer;

    /// <summary>
    /// Bearish template: a sold underlying plus a bought call at the at-the-money price.
    /// </summary>
    internal class ProtectiveCallStrategy : OptionStrategy
    {
        public override string Name => StrategyTexts.ProtectiveCallName();

        public override string GroupName => StrategyTexts.BearishGroupName();

        public override string RelativeImagePath => Path.Combine(StrategyTexts.ImageFolder(), StrategyTexts.ProtectiveCallImage());

        public override string Description => StrategyTexts.ProtectiveCallDescription();

        /// <summary>
        /// Rebuilt on every read, so callers can change the legs without touching the template.
        /// </summary>
        public override StrategyStructure Structure => new()
        {
            Definition = StrategyTexts.ProtectiveCallDefinition(),
            Rule = new()
            {
                AllowedSymbolTypes = new[] { OptionSymbolType.Call },
            },
            Legs = new()
                {
                    new()
                    {
                        // Underlying leg first with no offset. The call follows at offset 0.
                        Quantity = 1,
                        Side = Side.Sell,
                        OptionType = OptionSymbolType.Underlying,
                    },
                    new()
                    {
                        Quantity = 1,
                        Side = Side.Buy,
                        OptionType = OptionSymbolType.Call,
                        ATMPriceOffset = 0,
                    },
                },
        };

        public override OptionStrategy CreateInstance()
            => new ProtectiveCallStrategy();
    }
}
