/*
 * Re-sends the topic's value on every quote of its symbol, attaching in Subscribe and detaching in
 * Unsubscribe; subclasses supply the value.
 */
using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.RTD.Protocol;

namespace TradingPlatform.RTD.Internal;

// A topic showing a value of the symbol's best quote.
internal abstract class QuoteTopic : SymbolTopic<double>
{
    protected QuoteTopic(int topicId, Action<RtdMessageDataBase>? dataHandler, string symbolName, string connectionName) : base(topicId, dataHandler, symbolName, connectionName) { }
    protected override void Subscribe() => CurrentSymbol!.NewQuote += OnNewQuote;
    protected override void Unsubscribe() => CurrentSymbol!.NewQuote -= OnNewQuote;

    /// <summary>
    /// Both arguments are ignored, so each quote triggers an update whether or not the shown value
    /// changed.
    /// </summary>
    void OnNewQuote(Symbol symbol, Quote quote) => SendUpdate();
}
