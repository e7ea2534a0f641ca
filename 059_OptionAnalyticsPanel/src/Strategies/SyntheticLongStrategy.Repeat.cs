/*
 * Defines an option strategy of two one-lot legs, both at the at-the-money strike: a sold put and
 * a bought call, limited to call and put symbols. Structure builds a new object on every read.
 * Clone returns a fresh instance, and there is no state to copy.
 */
using System.Collections.Generic;
using System.IO;
using global::OptionAnalyticsPanel.Common;
using TradingPlatform.BusinessLayer;

namespace OptionAnalyticsPanel.Strategies;

internal class SyntheticLongStrategy : OptionStrategy
{
    public override string Name => "";

    public override string GroupName => "";

    public override string RelativeImagePath => Path.Combine("", "");

    public override string Description => "";

    public override StrategyStructure Structure => new()
    {
        Definition = "",
        Legs = new List<StrategyLeg>
        {
            new() { Quantity = 1, Side = Side.Sell, OptionType = StrategySymbolType.Put, ATMPriceOffset = 0 },
            new() { Quantity = 1, Side = Side.Buy, OptionType = StrategySymbolType.Call, ATMPriceOffset = 0 }
        },
        Rule = new StrategyRule
        {
            AllowedSymbolTypes = new[] { StrategySymbolType.Call, StrategySymbolType.Put }
        }
    };

    public override OptionStrategy Clone() => new SyntheticLongStrategy();
}
