using 쓠;
using System.Collections.Generic;
using System.IO;
using TradingPlatform.BusinessLayer;

namespace OptionAnalyticsPanel.Strategies
{
    /// <summary> Buy underlying, buy put and sell call </summary>
    internal class CollarStrategy : 쓠쓅
    {
        /// <inheritdoc />
        public override string Name => a.ax.쓴쒝();

        /// <inheritdoc />
        public override string GroupName => a.ax.쓀쒪();

        /// <inheritdoc />
        public override string RelativeImagePath => Path.Combine(a.ax.쓴쓫(), a.ax.쓴쓦());

        /// <inheritdoc />
        public override string Description => a.ax.쓴쒂();

        /// <inheritdoc />
        public override 쓠쒰 Structure => new 쓠쒰
        {
            Definition = a.ax.쓴쒩(),
            Legs = new List<쓠쓁>
            {
                new 쓠쓁
                {
                    // Buys the first leg, buys at ATM (offset 0), and sells one step above ATM
                    // (offset 1). The sold leg must stay above the bought one.
                    Quantity = 1,
                    Side = Side.Buy,
                    OptionType = 쓠쒂.쓢쒤쓗,
                },
                new 쓠쓁
                {
                    Quantity = 1,
                    Side = Side.Buy,
                    OptionType = 쓠쒂.쓢쒤쒦,
                    ATMPriceOffset = 0,
                },
                new 쓠쓁
                {
                    Quantity = 1,
                    Side = Side.Sell,
                    OptionType = 쓠쒂.쓢쒤쓧,
                    ATMPriceOffset = 1,
                },
            },
            Rule = new StrategyRule
            {
                AllowedSymbolTypes = new[] { 쓠쒂.쓢쒤쓧, 쓠쒂.쓢쒤쒦 },
            }
        };

        /// <inheritdoc />
        public override 쓠쓅 쒵()
        {
            // Returns a fresh instance; no state is shared with this one.
            return new CollarStrategy();
        }
    }
}
