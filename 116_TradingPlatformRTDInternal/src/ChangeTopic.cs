/*
 * Streams the symbol's absolute change. It re-reads the value on every trade or quote, chosen once
 * by the symbol's history type, and on every day-bar change.
 */
using System;
using TradingPlatform.RTD.Protocol;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.RTD.Internal;

internal sealed class ChangeTopic : SymbolTopic<double>
{
    public ChangeTopic(int topicId, Action<RtdMessageDataBase>? dataHandler, string symbolName, string connectionName) : base(topicId, dataHandler, symbolName, connectionName) { }
    protected override double GetValue() => CurrentSymbol!.Change;
    protected override void Subscribe()
    {
        // Trade-based history follows NewLast and every other history type follows NewQuote, so
        // exactly one of the two price feeds is attached.
        if (CurrentSymbol!.HistoryType == HistoryType.Last)
            CurrentSymbol.NewLast += OnNewLast;
        else
            CurrentSymbol.NewQuote += OnNewQuote;
        CurrentSymbol.NewDayBar += OnNewDayBar;
    }
    protected override void Unsubscribe()
    {
        // Removes all three handlers, including the feed Subscribe did not pick, so no record of
        // the choice is kept.
        CurrentSymbol!.NewLast -= OnNewLast;
        CurrentSymbol.NewQuote -= OnNewQuote;
        CurrentSymbol.NewDayBar -= OnNewDayBar;
    }

    void OnNewQuote(Symbol symbol, Quote quote) => SendUpdate();
    void OnNewLast(Symbol symbol, Last last) => SendUpdate();
    void OnNewDayBar(Symbol symbol, DayBar dayBar) => SendUpdate();
}
