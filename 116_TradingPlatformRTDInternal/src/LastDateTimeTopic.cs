/*
 * Streams the time of the symbol's most recent trade as a DateTime rather than a double. Only
 * NewLast triggers a resend, so day-bar changes leave it untouched.
 */
using System;
using TradingPlatform.RTD.Protocol;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.RTD.Internal;

internal sealed class LastDateTimeTopic : SymbolTopic<DateTime>
{
    public LastDateTimeTopic(int topicId, Action<RtdMessageDataBase>? dataHandler, string symbolName, string connectionName) : base(topicId, dataHandler, symbolName, connectionName) { }
    protected override DateTime GetValue() => CurrentSymbol!.LastDateTime;
    protected override void Subscribe() => CurrentSymbol!.NewLast += OnNewLast;
    protected override void Unsubscribe() => CurrentSymbol!.NewLast -= OnNewLast;

    void OnNewLast(Symbol symbol, Last last) => SendUpdate();
}
