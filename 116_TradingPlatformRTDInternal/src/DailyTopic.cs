/*
 * Base for values taken from the daily bar, such as open, high, low and previous close. Each new
 * day bar re-reads the subclass's GetValue and sends the result.
 */
using System;
using TradingPlatform.RTD.Protocol;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.RTD.Internal;

internal abstract class DailyTopic : SymbolTopic<double>
{
    public DailyTopic(int topicId, Action<RtdMessageDataBase>? dataHandler, string symbolName, string connectionName) : base(topicId, dataHandler, symbolName, connectionName) { }
    protected override void Subscribe() => CurrentSymbol!.NewDayBar += OnNewDayBar;
    protected override void Unsubscribe() => CurrentSymbol!.NewDayBar -= OnNewDayBar;

    void OnNewDayBar(Symbol symbol, DayBar dayBar) => SendUpdate();
}
