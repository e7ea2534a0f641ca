/*
 * Defines a two-leg call spread: buy one call and sell one call at a higher ATM offset. Text
 * values and the image path are read from a.ax calls. Structure returns a freshly built
 * OptionStrategyStructure on each access, so callers can change the legs without affecting the
 * definition.
 */
using global::OptionAnalyticsPanel.AdditionalScreens.Strategies.Models;
using global::OptionAnalyticsPanel.Common;
using System.Collections.Generic;
using System.IO;
using TradingPlatform.BusinessLayer;

namespace OptionAnalyticsPanel.Strategies
{
    /// <summary> Buy call and sell higher call </summary>
    internal class BullCallSpreadStrategy : OptionStrategy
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
        public override OptionStrategyStructure Structure => new OptionStrategyStructure
        {
            Definition = a.ax.쓴쒠(),
            Legs = new List<OptionStrategyLeg>
            {
                new OptionStrategyLeg
                {
                    // The bought call sits at offset 0 and the sold call at offset 1, so the short
                    // leg is one offset step above the long one. The rule admits only call
                    // symbols.
                    Quantity = 1,
                    Side = Side.Buy,
                    OptionType = OptionStrategyRuleLegType.Call,
                    ATMPriceOffset = 0,
                },
                new OptionStrategyLeg
                {
                    Quantity = 1,
                    Side = Side.Sell,
                    OptionType = OptionStrategyRuleLegType.Call,
                    ATMPriceOffset = 1,
                },
            },
            Rule = new StrategyRule
            {
                AllowedSymbolTypes = new[] { OptionStrategyRuleLegType.Call },
            }
        };

        /// <inheritdoc />
        public override OptionStrategy Clone()
        {
            // There is no state to copy, so Clone just constructs a new instance.
            return new BullCallSpreadStrategy();
        }
    }
}
