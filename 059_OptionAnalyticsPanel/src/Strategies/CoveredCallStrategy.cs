using 쓠;
using System.Collections.Generic;
using System.IO;
using TradingPlatform.BusinessLayer;

namespace OptionAnalyticsPanel.Strategies
{
    /// <summary> Buy underlying and sell call </summary>
    internal class CoveredCallStrategy : 쓠쓅
    {
        /// <inheritdoc />
        public override string Name => a.ax.쓴쓱();

        /// <inheritdoc />
        public override string GroupName => a.ax.쓀쒪();

        /// <inheritdoc />
        public override string RelativeImagePath => Path.Combine(a.ax.쓴쓫(), a.ax.쓴쓃());

        /// <inheritdoc />
        public override string Description => a.ax.쓴쒡();

        /// <inheritdoc />
        public override 쓠쒰 Structure => new 쓠쒰
        {
            Definition = a.ax.쓴쒪(),
            Legs = new List<쓠쓁>
            {
                new 쓠쓁
                {
                    // One unit bought, plus one unit sold at offset 0 from ATM. The two quantities
                    // must stay equal for the position to stay covered.
                    Quantity = 1,
                    Side = Side.Buy,
                    OptionType = 쓠쒂.쓢쒤쓗,
                },
                new 쓠쓁
                {
                    Quantity = 1,
                    Side = Side.Sell,
                    OptionType = 쓠쒂.쓢쒤쓧,
                    ATMPriceOffset = 0,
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
            return new CoveredCallStrategy();
        }
    }
}
