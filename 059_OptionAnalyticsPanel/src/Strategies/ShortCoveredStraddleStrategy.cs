/*
 * Defines a short covered straddle: one short underlier, one short put and one short call, with
 * every leg a sell. Text values and the image path are taken from a.ax calls, and Structure
 * returns a new OptionStrategyStructure on each access.
 */
using global::OptionAnalyticsPanel.AdditionalScreens.Strategies.Models;
using global::OptionAnalyticsPanel.Common;
using System.Collections.Generic;
using System.IO;
using TradingPlatform.BusinessLayer;

namespace OptionAnalyticsPanel.Strategies
{
    /// <summary> Sell underlying, sell put and sell call (with the same ATM price) </summary>
    internal class ShortCoveredStraddleStrategy : OptionStrategy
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
        public override OptionStrategyStructure Structure => new OptionStrategyStructure
        {
            Definition = a.ax.쓴쓚(),
            Legs = new List<OptionStrategyLeg>
            {
                new OptionStrategyLeg
                {
                    // Option legs set no ATMPriceOffset. The rule lists put before call and sets
                    // UseSameATMPrice to true, overriding StrategyRule's constructor default, so
                    // both options share one ATM price. This mirrors CoveredStraddleStrategy with
                    // the underlier sold instead of bought.
                    Quantity = 1,
                    Side = Side.Sell,
                    OptionType = OptionStrategyRuleLegType.Underlier,
                },
                new OptionStrategyLeg
                {
                    Quantity = 1,
                    Side = Side.Sell,
                    OptionType = OptionStrategyRuleLegType.Put,
                },
                new OptionStrategyLeg
                {
                    Quantity = 1,
                    Side = Side.Sell,
                    OptionType = OptionStrategyRuleLegType.Call,
                },
            },
            Rule = new StrategyRule
            {
                AllowedSymbolTypes = new[] { OptionStrategyRuleLegType.Put, OptionStrategyRuleLegType.Call },
                UseSameATMPrice = true,
            }
        };

        /// <inheritdoc />
        public override OptionStrategy Clone()
        {
            // There is nothing to copy, so Clone returns a new instance.
            return new ShortCoveredStraddleStrategy();
        }
    }
}
