/*
 * Defines a three-leg call butterfly with quantities 1, 2 and 1. Text values and the image path
 * come from a.ax calls. Structure builds a new structure each time it is read, so no two callers
 * share leg objects. Only call legs are allowed by the rule, and UseSameATMPrice keeps the false
 * set by StrategyRule's constructor.
 */
using global::OptionAnalyticsPanel.AdditionalScreens.Strategies.Models;
using global::OptionAnalyticsPanel.Common;
using System.Collections.Generic;
using System.IO;
using TradingPlatform.BusinessLayer;

namespace OptionAnalyticsPanel.Strategies
{
    /// <summary> Call butterfly strategy </summary>
    internal class CallButterflyStrategy : OptionStrategy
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
        public override OptionStrategyStructure Structure => new OptionStrategyStructure
        {
            Definition = a.ax.쓴쓁(),
            Legs = new List<OptionStrategyLeg>
            {
                new OptionStrategyLeg
                {
                    // The bought wings use offsets -5 and +5, and the middle leg, which sets no
                    // offset, is sold twice. Counting contracts, buys total 1 + 1 = 2 and sells
                    // total 2, so the legs balance.
                    Quantity = 1,
                    Side = Side.Buy,
                    OptionType = OptionStrategyRuleLegType.Call,
                    ATMPriceOffset = -5,
                },
                new OptionStrategyLeg
                {
                    Quantity = 2,
                    Side = Side.Sell,
                    OptionType = OptionStrategyRuleLegType.Call,
                },
                new OptionStrategyLeg
                {
                    Quantity = 1,
                    Side = Side.Buy,
                    OptionType = OptionStrategyRuleLegType.Call,
                    ATMPriceOffset = 5,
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
            // The class is stateless, so a new instance is a complete clone.
            return new CallButterflyStrategy();
        }
    }
}
