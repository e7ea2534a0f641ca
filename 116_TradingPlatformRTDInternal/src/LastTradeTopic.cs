/*
 * Base for trade-driven values such as last price, last size and open interest. Every new trade
 * and every day-bar change re-reads the subclass's value and sends it.
 */
using System;
using TradingPlatform.RTD.Protocol;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.RTD.Internal;

internal abstract class LastTradeTopic : SymbolTopic<double>
{
    public LastTradeTopic(int topicId, Action<RtdMessageDataBase>? dataHandler, string symbolName, string connectionName) : base(topicId, dataHandler, symbolName, connectionName) { }
    protected override void Subscribe()
    {
        // Both handlers are attached here and detached together in Unsubscribe, so the two methods
        // must stay in step.
        CurrentSymbol!.NewLast += OnNewLast;
        CurrentSymbol.NewDayBar += OnNewDayBar;
    }
    protected override void Unsubscribe()
    {
        CurrentSymbol!.NewLast -= OnNewLast;
        CurrentSymbol.NewDayBar -= OnNewDayBar;
    }

    void OnNewLast(Symbol symbol, Last last) => SendUpdate();
    void OnNewDayBar(Symbol symbol, DayBar dayBar) => SendUpdate();
}
