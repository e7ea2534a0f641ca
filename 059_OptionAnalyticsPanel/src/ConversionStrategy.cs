using 쓠;
using System.Collections.Generic;
using System.IO;

namespace OptionAnalyticsPanel
{
    /// <summary> Buy underlying, sell call and buy put (with the same ATM price) </summary>
    internal class ConversionStrategy : 쓠쓅
    {
        /// <inheritdoc />
        public override string Name => a.ax.쓴쓓();

        /// <inheritdoc />
        public override string GroupName => a.ax.쓀쓆();

        /// <inheritdoc />
        public override string RelativeImagePath => Path.Combine(a.ax.쓴쓫(), a.ax.쓴쑼());

        /// <inheritdoc />
        public override string Description => a.ax.쓴쒬();

        /// <inheritdoc />
        public override 쓠쒰 Structure => new 쓠쒰
        {
            Definition = a.ax.쓴쒨(),
            Legs = new List<쓠쓁>
            {
                new 쓠쓁
                {
                    // Three legs of one unit each, with no offsets set. UseSameATMPrice below
                    // makes them share one ATM price. Changing one quantity unbalances the
                    // combination.
                    Quantity = 1,
                    Side = TradingPlatform.BusinessLayer.Side.Buy,
                    OptionType = 쓠쒂.쓢쒤쓗,
                },
                new 쓠쓁
                {
                    Quantity = 1,
                    Side = TradingPlatform.BusinessLayer.Side.Sell,
                    OptionType = 쓠쒂.쓢쒤쓧,
                },
                new 쓠쓁
                {
                    Quantity = 1,
                    Side = TradingPlatform.BusinessLayer.Side.Buy,
                    OptionType = 쓠쒂.쓢쒤쒦,
                },
            },
            Rule = new StrategyRule
            {
                AllowedSymbolTypes = new[] { 쓠쒂.쓢쒤쓧, 쓠쒂.쓢쒤쒦 },
                UseSameATMPrice = true,
            }
        };

        /// <inheritdoc />
        public override 쓠쓅 쒵()
        {
            // Returns a fresh instance, so callers can change the copy without touching this one.
            // Structure is also rebuilt on every get.
            return new ConversionStrategy();
        }
    }
}
