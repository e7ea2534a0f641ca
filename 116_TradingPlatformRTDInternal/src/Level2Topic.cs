/*
 * Base for per-level depth-of-market values. Any level-2 change, on either side of the book,
 * resends the subclass's value for the stored level.
 */
using System;
using TradingPlatform.RTD.Protocol;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.RTD.Internal;

internal abstract class Level2Topic : SymbolTopic<double>
{
    /// <summary>
    /// Zero-based position in the aggregated bid or ask list, fixed at construction. The subclasses
    /// turn out-of-range positions into NaN.
    /// </summary>
    protected readonly int LevelIndex;
    public Level2Topic(int topicId, Action<RtdMessageDataBase> dataHandler, string symbolName, string connectionName, int levelIndex) : base(topicId, dataHandler, symbolName, connectionName) => LevelIndex = levelIndex;
    protected override void Subscribe() => CurrentSymbol!.NewLevel2 += OnNewLevel2;
    protected override void Unsubscribe() => CurrentSymbol!.NewLevel2 -= OnNewLevel2;

    void OnNewLevel2(Symbol symbol, Level2Quote level2, DOMQuote dom) => SendUpdate();
}
