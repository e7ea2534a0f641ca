/*
 * Re-sends the topic's value whenever the option or its underlier gets a quote, leaving the value
 * itself to subclasses. With no underlier, only the option's own quotes drive updates.
 */
using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.RTD.Protocol;

namespace TradingPlatform.RTD.Internal;

// A topic showing a value computed from an option's quotes and its underlier's.
internal abstract class OptionTopic : SymbolTopic<double>
{
    Symbol? underlier;

    protected OptionTopic(int topicId, Action<RtdMessageDataBase>? dataHandler, string symbolName, string connectionName) : base(topicId, dataHandler, symbolName, connectionName) { }

    protected override void Subscribe()
    {
        CurrentSymbol!.NewQuote += OnNewQuote;
        // The underlier is kept in a field so that Unsubscribe detaches from the same symbol it
        // attached to.
        underlier = CurrentSymbol.Underlier;
        if (underlier != null)
            underlier.NewQuote += OnNewQuote;
    }
    protected override void Unsubscribe()
    {
        CurrentSymbol!.NewQuote -= OnNewQuote;
        if (underlier != null)
            underlier.NewQuote -= OnNewQuote;
    }

    void OnNewQuote(Symbol symbol, Quote quote) => SendUpdate();
}
