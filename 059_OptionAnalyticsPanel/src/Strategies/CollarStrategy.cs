/*
 * Defines a collar: long one underlier, long one put at offset 0 and short one call at offset 1.
 * Text values and the image path come from a.ax calls, and Path.Combine joins a shared folder part
 * to this strategy's file part. Structure is rebuilt on each access, so the caller can change the
 * returned legs freely.
 */
using global::OptionAnalyticsPanel.AdditionalScreens.Strategies.Models;
using global::OptionAnalyticsPanel.Common;
using System.Collections.Generic;
using System.IO;
using TradingPlatform.BusinessLayer;

namespace OptionAnalyticsPanel.Strategies
{
    /// <summary> Buy underlying, buy put and sell call </summary>
    internal class CollarStrategy : OptionStrategy
    {
        /// <inheritdoc />
        public override string Name => a.ax.쓴쒝();

        /// <inheritdoc />
        public override string GroupName => a.ax.쓀쒪();

        /// <inheritdoc />
        public override string RelativeImagePath => Path.Combine(a.ax.쓴쓫(), a.ax.쓴쓦());

        /// <inheritdoc />
        public override string Description => a.ax.쓴쒂();

        /// <inheritdoc />
        public override OptionStrategyStructure Structure => new OptionStrategyStructure
        {
            Definition = a.ax.쓴쒩(),
            Legs = new List<OptionStrategyLeg>
            {
                new OptionStrategyLeg
                {
                    // The underlier leg has no offset. The put at offset 0 and the call at offset
                    // 1 differ, and UseSameATMPrice keeps its constructor default of false, so
                    // nothing in the rule ties the two options to one ATM price.
                    Quantity = 1,
                    Side = Side.Buy,
                    OptionType = OptionStrategyRuleLegType.Underlier,
                },
                new OptionStrategyLeg
                {
                    Quantity = 1,
                    Side = Side.Buy,
                    OptionType = OptionStrategyRuleLegType.Put,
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
                AllowedSymbolTypes = new[] { OptionStrategyRuleLegType.Call, OptionStrategyRuleLegType.Put },
            }
        };

        /// <inheritdoc />
        public override OptionStrategy Clone()
        {
            // A new instance is a full copy, since the class has no fields.
            return new CollarStrategy();
        }
    }
}
