using 쓠;
using System.Collections.Generic;
using System.IO;
using TradingPlatform.BusinessLayer;

namespace OptionAnalyticsPanel.Strategies
{
    /// <summary> Buy call and put, sell farther call and put </summary>
    internal class LongIronButterflyStrategy : 쓠쓅
    {
        /// <inheritdoc />
        public override string Name => a.ax.쓴쓰();

        /// <inheritdoc />
        public override string GroupName => a.ax.쓀쓆();

        /// <inheritdoc />
        public override string RelativeImagePath => Path.Combine(a.ax.쓴쓫(), a.ax.쓴쒶());

        /// <inheritdoc />
        public override string Description => a.ax.쓴쒛();

        /// <inheritdoc />
        public override 쓠쒰 Structure => new 쓠쒰
        {
            Definition = a.ax.쓴쒕(),
            Legs = new List<쓠쓁>
            {
                new 쓠쓁
                {
                    // The wings are placed symmetrically around ATM. For example, with ATM at step
                    // 0, the sold legs sit at +5 and -5. Keep both offsets equal in size to
                    // preserve the shape.
                    Quantity = 1,
                    Side = Side.Buy,
                    OptionType = 쓠쒂.쓢쒤쓧,
                },
                new 쓠쓁
                {
                    Quantity = 1,
                    Side = Side.Sell,
                    OptionType = 쓠쒂.쓢쒤쓧,
                    ATMPriceOffset = 5,
                },
                new 쓠쓁
                {
                    Quantity = 1,
                    Side = Side.Buy,
                    OptionType = 쓠쒂.쓢쒤쒦,
                },
                new 쓠쓁
                {
                    Quantity = 1,
                    Side = Side.Sell,
                    OptionType = 쓠쒂.쓢쒤쒦,
                    ATMPriceOffset = -5,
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
            return new LongIronButterflyStrategy();
        }
    }
}
