using 쓠;
using System.Collections.Generic;
using System.IO;
using TradingPlatform.BusinessLayer;

namespace OptionAnalyticsPanel.Strategies
{
    /// <summary> Sell underlying, sell put and sell call (with the same ATM price) </summary>
    internal class ShortCoveredStraddleStrategy : 쓠쓅
    {
        /// <inheritdoc />
        public override string Name => a.ax.쓴쓥();

        /// <inheritdoc />
        public override string GroupName => a.ax.쓀쓟();

        /// <inheritdoc />
        public override string RelativeImagePath => Path.Combine(a.ax.쓴쓫(), a.ax.쓴쒺());

        /// <inheritdoc />
        public override string Description => a.ax.쓴쒧();

        /// <inheritdoc />
        public override 쓠쒰 Structure => new 쓠쒰
        {
            Definition = a.ax.쓴쓚(),
            Legs = new List<쓠쓁>
            {
                new 쓠쓁
                {
                    // All three legs are sold one unit each. The shared ATM price set below keeps
                    // the second and third legs on one strike.
                    Quantity = 1,
                    Side = Side.Sell,
                    OptionType = 쓠쒂.쓢쒤쓗,
                },
                new 쓠쓁
                {
                    Quantity = 1,
                    Side = Side.Sell,
                    OptionType = 쓠쒂.쓢쒤쒦,
                },
                new 쓠쓁
                {
                    Quantity = 1,
                    Side = Side.Sell,
                    OptionType = 쓠쒂.쓢쒤쓧,
                },
            },
            Rule = new StrategyRule
            {
                AllowedSymbolTypes = new[] { 쓠쒂.쓢쒤쒦, 쓠쒂.쓢쒤쓧 },
                UseSameATMPrice = true,
            }
        };

        /// <inheritdoc />
        public override 쓠쓅 쒵()
        {
            // Returns a fresh instance; no state is shared with this one.
            return new ShortCoveredStraddleStrategy();
        }
    }
}
