/*
 * Defines a covered straddle: one long underlier, one short put and one short call. Text values
 * and the image path come from a.ax calls, and each read of Structure returns a new structure
 * instance. The rule admits call and put symbols.
 */
using global::OptionAnalyticsPanel.AdditionalScreens.Strategies.Models;
using global::OptionAnalyticsPanel.Common;
using System.Collections.Generic;
using System.IO;
using TradingPlatform.BusinessLayer;

namespace OptionAnalyticsPanel.Strategies
{
    /// <summary> Buy underlying, sell put and sell call (with the same ATM price) </summary>
    internal class CoveredStraddleStrategy : OptionStrategy
    {
        /// <inheritdoc />
        public override string Name => a.ax.쓴쓥();

        /// <inheritdoc />
        public override string GroupName => a.ax.쓀쒪();

        /// <inheritdoc />
        public override string RelativeImagePath => Path.Combine(a.ax.쓴쓫(), a.ax.쓴쒺());

        /// <inheritdoc />
        public override string Description => a.ax.쓴쓣();

        /// <inheritdoc />
        public override OptionStrategyStructure Structure => new OptionStrategyStructure
        {
            Definition = a.ax.쓴쒭(),
            Legs = new List<OptionStrategyLeg>
            {
                new OptionStrategyLeg
                {
                    // Neither option leg sets ATMPriceOffset. Instead the rule's UseSameATMPrice
                    // ties them to one ATM price, whereas the covered strangle gives both legs an
                    // explicit offset of 0 and leaves that flag false.
                    Quantity = 1,
                    Side = Side.Buy,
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
                AllowedSymbolTypes = new[] { OptionStrategyRuleLegType.Call, OptionStrategyRuleLegType.Put },
                UseSameATMPrice = true,
            }
        };

        /// <inheritdoc />
        public override OptionStrategy Clone()
        {
            // There is nothing to copy, so Clone returns a new instance.
            return new CoveredStraddleStrategy();
        }
    }
}
