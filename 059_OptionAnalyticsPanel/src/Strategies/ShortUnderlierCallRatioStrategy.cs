using System.Collections.Generic;
using System.IO;
using global::OptionAnalyticsPanel.Common;
using TradingPlatform.BusinessLayer;

namespace OptionAnalyticsPanel.Strategies;

internal class ShortUnderlierCallRatioStrategy : OptionStrategy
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
            new() { Quantity = 1, Side = Side.Sell, OptionType = StrategySymbolType.Underlier },
            new() { Quantity = 1, Side = Side.Buy, OptionType = StrategySymbolType.Call, ATMPriceOffset = 0 },
            new() { Quantity = 2, Side = Side.Sell, OptionType = StrategySymbolType.Call, ATMPriceOffset = -5 }
        },
        Rule = new StrategyRule
        {
            AllowedSymbolTypes = new StrategySymbolType[1]
        }
    };

    public override OptionStrategy Clone() => new ShortUnderlierCallRatioStrategy();
}
