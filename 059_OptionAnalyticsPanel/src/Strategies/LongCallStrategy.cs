/*
 * Defines the simplest catalogue entry: a single long call at ATM offset 0. Text values and the
 * image path are read from a.ax calls, and Structure builds a new structure on each read.
 */
using global::OptionAnalyticsPanel.AdditionalScreens.Strategies.Models;
using global::OptionAnalyticsPanel.Common;
using System.Collections.Generic;
using System.IO;
using TradingPlatform.BusinessLayer;

namespace OptionAnalyticsPanel.Strategies
{
    /// <summary> Buy call </summary>
    internal class LongCallStrategy : OptionStrategy
    {
        /// <inheritdoc />
        public override string Name => a.ax.쓴쒯();

        /// <inheritdoc />
        public override string GroupName => a.ax.쓀쒪();

        /// <inheritdoc />
        public override string RelativeImagePath => Path.Combine(a.ax.쓴쓫(), a.ax.쓴쒒());

        /// <inheritdoc />
        public override string Description => a.ax.쓴쓕();

        /// <inheritdoc />
        public override OptionStrategyStructure Structure => new OptionStrategyStructure
        {
            Definition = a.ax.쓴쒞(),
            Legs = new List<OptionStrategyLeg>
            {
                new OptionStrategyLeg
                {
                    // There is one leg of quantity 1. The rule admits only call symbols and leaves
                    // UseSameATMPrice at its default of false.
                    Quantity = 1,
                    Side = Side.Buy,
                    OptionType = OptionStrategyRuleLegType.Call,
                    ATMPriceOffset = 0,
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
            // The class has no fields, so Clone builds a new instance.
            return new LongCallStrategy();
        }
    }
}
