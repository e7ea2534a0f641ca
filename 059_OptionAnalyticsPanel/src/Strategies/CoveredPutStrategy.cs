using 쓠;
using System.Collections.Generic;
using System.IO;
using TradingPlatform.BusinessLayer;

namespace OptionAnalyticsPanel.Strategies
{
    /// <summary> Sell underlying and sell put </summary>
    internal class CoveredPutStrategy : 쓠쓅
    {
        /// <inheritdoc />
        public override string Name => a.ax.쓴쓟();

        /// <inheritdoc />
        public override string GroupName => a.ax.쓀쓟();

        /// <inheritdoc />
        public override string RelativeImagePath => Path.Combine(a.ax.쓴쓫(), a.ax.쓴쒣());

        /// <inheritdoc />
        public override string Description => a.ax.쓴쓆();

        /// <inheritdoc />
        public override 쓠쒰 Structure => new 쓠쒰
        {
            Definition = a.ax.쓴쓲(),
            Legs = new List<쓠쓁>
            {
                new 쓠쓁
                {
                    // Both legs are sold one unit each. The second leg sits exactly at ATM (offset
                    // 0).
                    Quantity = 1,
                    Side = Side.Sell,
                    OptionType = 쓠쒂.쓢쒤쓗,
                },
                new 쓠쓁
                {
                    Quantity = 1,
                    Side = Side.Sell,
                    OptionType = 쓠쒂.쓢쒤쒦,
                    ATMPriceOffset = 0,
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
            return new CoveredPutStrategy();
        }
    }
}
