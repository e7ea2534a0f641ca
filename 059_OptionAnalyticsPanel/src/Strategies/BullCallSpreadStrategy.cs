using 쓠;
using System.Collections.Generic;
using System.IO;
using TradingPlatform.BusinessLayer;

namespace OptionAnalyticsPanel.Strategies
{
    /// <summary> Buy call and sell higher call </summary>
    internal class BullCallSpreadStrategy : 쓠쓅
    {
        /// <inheritdoc />
        public override string Name => a.ax.쓴쓉();

        /// <inheritdoc />
        public override string GroupName => a.ax.쓀쒪();

        /// <inheritdoc />
        public override string RelativeImagePath => Path.Combine(a.ax.쓴쓫(), a.ax.쓴쒘());

        /// <inheritdoc />
        public override string Description => a.ax.쓴쑿();

        /// <inheritdoc />
        public override 쓠쒰 Structure => new 쓠쒰
        {
            Definition = a.ax.쓴쒠(),
            Legs = new List<쓠쓁>
            {
                new 쓠쓁
                {
                    // Buys at ATM and sells one step higher, offsets 0 and 1. The gap between the
                    // two offsets sets the width of the spread.
                    Quantity = 1,
                    Side = Side.Buy,
                    OptionType = 쓠쒂.쓢쒤쓧,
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
                AllowedSymbolTypes = new[] { 쓠쒂.쓢쒤쓧 },
            }
        };

        /// <inheritdoc />
        public override 쓠쓅 쒵()
        {
            // Returns a fresh instance; no state is shared with this one.
            return new BullCallSpreadStrategy();
        }
    }
}
