/*
 * Streams the price of one aggregated ask level of the symbol's depth of market, and resends it
 * whenever level-2 data changes.
 */
using System;
using System.Linq;
using TradingPlatform.RTD.Protocol;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.RTD.Internal;

internal sealed class AskLevelPriceTopic : Level2Topic
{
    public AskLevelPriceTopic(int topicId, Action<RtdMessageDataBase> dataHandler, string symbolName, int levelIndex, string connectionName) : base(topicId, dataHandler, symbolName, connectionName, levelIndex) { }
    /// <summary>
    /// LevelIndex is zero-based. With three ask levels, an index of 3 or more finds no element and
    /// sends NaN.
    /// </summary>
    protected override double GetValue() => CurrentSymbol!.DepthOfMarket.GetDepthOfMarketAggregatedCollections().Asks.ElementAtOrDefault(LevelIndex)?.Price ?? double.NaN;
}
