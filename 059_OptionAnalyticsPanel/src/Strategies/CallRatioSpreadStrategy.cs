using 쓠;
using System.Collections.Generic;
using System.IO;
using TradingPlatform.BusinessLayer;

namespace OptionAnalyticsPanel.Strategies
{
    /// <summary> Buy call and sell two calls </summary>
    internal class CallRatioSpreadStrategy : 쓠쓅
    {
        /// <inheritdoc />
        public override string Name => a.ax.쓴쓙();

        /// <inheritdoc />
        public override string GroupName => a.ax.쓀쒪();

        /// <inheritdoc />
        public override string RelativeImagePath => Path.Combine(a.ax.쓴쓫(), a.ax.쓴쒔());

        /// <inheritdoc />
        public override string Description => a.ax.쓴쒾();

        /// <inheritdoc />
        public override 쓠쒰 Structure => new 쓠쒰
        {
            Definition = a.ax.쓴쒃(),
            Legs = new List<쓠쓁>
            {
                new 쓠쓁
                {
                    // Buys one at ATM and sells two one step above it, a 1:2 ratio. Changing the
                    // sold quantity changes the net exposure.
                    Quantity = 1,
                    Side = Side.Buy,
                    OptionType = 쓠쒂.쓢쒤쓧,
                    ATMPriceOffset = 0,
                },
                new 쓠쓁
                {
                    Quantity = 2,
                    Side = Side.Sell,
                    OptionType = 쓠쒂.쓢쒤쓧,
                    ATMPriceOffset = 1,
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
            return new CallRatioSpreadStrategy();
        }
    }
}
