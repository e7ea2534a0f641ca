using 쓠;
using System.Collections.Generic;
using System.IO;
using TradingPlatform.BusinessLayer;

namespace OptionAnalyticsPanel.Strategies
{
    /// <summary> Buy put and sell two puts </summary>
    internal class PutRatioSpreadStrategy : 쓠쓅
    {
        /// <inheritdoc />
        public override string Name => a.ax.쒇쓴();

        /// <inheritdoc />
        public override string GroupName => a.ax.쓀쓟();

        /// <inheritdoc />
        public override string RelativeImagePath => Path.Combine(a.ax.쓴쓫(), a.ax.쒇쒇());

        /// <inheritdoc />
        public override string Description => a.ax.쒇쑻();

        /// <inheritdoc />
        public override 쓠쒰 Structure => new 쓠쒰
        {
            Definition = a.ax.쒇쒁(),
            Legs = new List<쓠쓁>
            {
                new 쓠쓁
                {
                    // Buys one at ATM and sells two at offset -5, a 1:2 ratio below ATM.
                    Quantity = 1,
                    Side = Side.Buy,
                    OptionType = 쓠쒂.쓢쒤쒦,
                    ATMPriceOffset = 0,
                },
                new 쓠쓁
                {
                    Quantity = 2,
                    Side = Side.Sell,
                    OptionType = 쓠쒂.쓢쒤쒦,
                    ATMPriceOffset = -5,
                },
            },
            Rule = new StrategyRule
            {
                AllowedSymbolTypes = new[] { default(쓠쒂) },
            }
        };

        /// <inheritdoc />
        public override 쓠쓅 쒵()
        {
            // Returns a fresh instance; no state is shared with this one.
            return new PutRatioSpreadStrategy();
        }
    }
}
