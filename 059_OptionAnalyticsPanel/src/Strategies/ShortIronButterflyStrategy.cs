using 쓠;
using System.Collections.Generic;
using System.IO;
using TradingPlatform.BusinessLayer;

namespace OptionAnalyticsPanel.Strategies
{
    /// <summary> Sell call and put, buy farther call and put </summary>
    internal class ShortIronButterflyStrategy : 쓠쓅
    {
        /// <inheritdoc />
        public override string Name => a.ax.쓴쓋();

        /// <inheritdoc />
        public override string GroupName => a.ax.쓀쒣();

        /// <inheritdoc />
        public override string RelativeImagePath => Path.Combine(a.ax.쓴쓫(), a.ax.쒇쒵());

        /// <inheritdoc />
        public override string Description => a.ax.쒇쓢();

        /// <inheritdoc />
        public override 쓠쒰 Structure => new 쓠쒰
        {
            Definition = a.ax.쒇쓀(),
            Legs = new List<쓠쓁>
            {
                new 쓠쓁
                {
                    // Mirrors the long iron butterfly with the sides swapped. It sells the inner
                    // legs and buys wings at +5 and -5 around ATM.
                    Quantity = 1,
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
                new 쓠쓁
                {
                    Quantity = 1,
                    Side = Side.Sell,
                    OptionType = 쓠쒂.쓢쒤쒦,
                },
                new 쓠쓁
                {
                    Quantity = 1,
                    Side = Side.Buy,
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
            return new ShortIronButterflyStrategy();
        }
    }
}
