/*
 * Defines a covered call: one long underlier paired with one short call at ATM offset 0. Text
 * values and the image path are taken from a.ax calls. Every read of Structure creates a new
 * structure with its own leg list.
 */
using global::OptionAnalyticsPanel.AdditionalScreens.Strategies.Models;
using global::OptionAnalyticsPanel.Common;
using System.Collections.Generic;
using System.IO;
using TradingPlatform.BusinessLayer;

namespace OptionAnalyticsPanel.Strategies
{
    /// <summary> Buy underlying and sell call </summary>
    internal class CoveredCallStrategy : OptionStrategy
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
        public override OptionStrategyStructure Structure => new OptionStrategyStructure
        {
            Definition = a.ax.쓴쒪(),
            Legs = new List<OptionStrategyLeg>
            {
                new OptionStrategyLeg
                {
                    // Each leg has quantity 1, so one unit of underlier stands against each sold
                    // call. The rule lets only call symbols through, and UseSameATMPrice stays at
                    // the false set by StrategyRule's constructor.
                    Quantity = 1,
                    Side = Side.Buy,
                    OptionType = OptionStrategyRuleLegType.Underlier,
                },
                new OptionStrategyLeg
                {
                    Quantity = 1,
                    Side = Side.Sell,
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
            // The class is stateless, so Clone just returns a new object.
            return new CoveredCallStrategy();
        }
    }
}
