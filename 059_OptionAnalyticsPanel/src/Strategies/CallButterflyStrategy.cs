using 쓠;
using System.Collections.Generic;
using System.IO;
using TradingPlatform.BusinessLayer;

namespace OptionAnalyticsPanel.Strategies
{
    /// <summary> Call butterfly strategy </summary>
    internal class CallButterflyStrategy : 쓠쓅
    {
        /// <inheritdoc />
        public override string Name => a.ax.쓴쓅();

        /// <inheritdoc />
        public override string GroupName => a.ax.쓀쒣();

        /// <inheritdoc />
        public override string RelativeImagePath => Path.Combine(a.ax.쓴쓫(), a.ax.쓴쓬());

        /// <inheritdoc />
        public override string Description => a.ax.쓴쒰();

        /// <inheritdoc />
        public override 쓠쒰 Structure => new 쓠쒰
        {
            Definition = a.ax.쓴쓁(),
            Legs = new List<쓠쓁>
            {
                new 쓠쓁
                {
                    // Uses a 1-2-1 quantity pattern at offsets -5, ATM and +5. The bought
                    // quantities (1+1) equal the sold quantity (2), so the legs net to zero units.
                    Quantity = 1,
                    Side = Side.Buy,
                    OptionType = 쓠쒂.쓢쒤쓧,
                    ATMPriceOffset = -5,
                },
                new 쓠쓁
                {
                    Quantity = 2,
                    Side = Side.Sell,
                    OptionType = 쓠쒂.쓢쒤쓧,
                },
                new 쓠쓁
                {
                    Quantity = 1,
                    Side = Side.Buy,
                    OptionType = 쓠쒂.쓢쒤쓧,
                    ATMPriceOffset = 5,
                },
            },
            Rule = new StrategyRule
            {
                AllowedSymbolTypes = new[] { 쓠쒂.쓢쒤쓧 },
            }
        };

        /// <inheritdoc />
        public override 쓠쓅 쒵()
        {
            // Returns a fresh instance; no state is shared with this one.
            return new CallButterflyStrategy();
        }
    }
}
