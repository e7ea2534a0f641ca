/*
 * Defines a fixed three-leg strategy: one unit of the underlier bought, one put bought at ATM
 * offset 0, and two puts sold at ATM offset -5. Structure builds a new object on every read, so a
 * caller that edits the returned legs does not change later reads.
 */
using global::OptionAnalyticsPanel.AdditionalScreens.Strategies.Models;
using System.Collections.Generic;
using System.IO;
using global::OptionAnalyticsPanel.Common;
using TradingPlatform.BusinessLayer;

namespace OptionAnalyticsPanel.Strategies;

internal class LongUnderlierPutRatioStrategy : OptionStrategy
{
    public override string Name => "";

    public override string GroupName => "";

    public override string RelativeImagePath => Path.Combine("", "");

    public override string Description => "";

    public override OptionStrategyStructure Structure => new()
    {
        Definition = "",
        Legs = new List<OptionStrategyLeg>
        {
            new() { Quantity = 1, Side = Side.Buy, OptionType = OptionStrategyRuleLegType.Underlier },
            new() { Quantity = 1, Side = Side.Buy, OptionType = OptionStrategyRuleLegType.Put, ATMPriceOffset = 0 },
            new() { Quantity = 2, Side = Side.Sell, OptionType = OptionStrategyRuleLegType.Put, ATMPriceOffset = -5 }
        },
        Rule = new StrategyRule
        {
            AllowedSymbolTypes = new[] { OptionStrategyRuleLegType.Put }
        }
    };

    /// <summary>
    /// The class holds no state, so a fresh instance is an exact copy.
    /// </summary>
    public override OptionStrategy Clone() => new LongUnderlierPutRatioStrategy();
}
