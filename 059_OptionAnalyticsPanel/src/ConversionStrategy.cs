/*
 * Defines the conversion entry in the option strategy set: a fixed recipe of one long underlier,
 * one short call and one long put. Text values and the image path come from a.ax calls, and
 * Path.Combine joins a shared folder part to a per-strategy part to form the path. Structure is
 * rebuilt on every read, so edits to a returned copy never leak into later reads.
 */
using global::OptionAnalyticsPanel.AdditionalScreens.Strategies.Models;
using global::OptionAnalyticsPanel.Common;
using System.Collections.Generic;
using System.IO;

namespace OptionAnalyticsPanel
{
    /// <summary> Buy underlying, sell call and buy put (with the same ATM price) </summary>
    internal class ConversionStrategy : OptionStrategy
    {
        /// <inheritdoc />
        public override string Name => a.ax.쓴쓓();

        /// <inheritdoc />
        public override string GroupName => a.ax.쓀쓆();

        /// <inheritdoc />
        public override string RelativeImagePath => Path.Combine(a.ax.쓴쓫(), a.ax.쓴쑼());

        /// <inheritdoc />
        public override string Description => a.ax.쓴쒬();

        /// <inheritdoc />
        public override OptionStrategyStructure Structure => new OptionStrategyStructure
        {
            Definition = a.ax.쓴쒨(),
            Legs = new List<OptionStrategyLeg>
            {
                new OptionStrategyLeg
                {
                    // All three legs have quantity 1, and none sets ATMPriceOffset. Instead the
                    // rule sets UseSameATMPrice to true, replacing the false from StrategyRule's
                    // constructor, which ties the call and put to one ATM price.
                    Quantity = 1,
                    Side = TradingPlatform.BusinessLayer.Side.Buy,
                    OptionType = OptionStrategyRuleLegType.Underlier,
                },
                new OptionStrategyLeg
                {
                    Quantity = 1,
                    Side = TradingPlatform.BusinessLayer.Side.Sell,
                    OptionType = OptionStrategyRuleLegType.Call,
                },
                new OptionStrategyLeg
                {
                    Quantity = 1,
                    Side = TradingPlatform.BusinessLayer.Side.Buy,
                    OptionType = OptionStrategyRuleLegType.Put,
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
            // The class has no fields, so a fresh instance is a full copy.
            return new ConversionStrategy();
        }
    }
}
