/*
 * Streams the symbol's current ask price to a client topic. QuoteTopic decides when updates are
 * sent, and this class only reads the value.
 */
using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.RTD.Protocol;

namespace TradingPlatform.RTD.Internal;

internal sealed class AskTopic : QuoteTopic
{
    public AskTopic(int topicId, Action<RtdMessageDataBase>? dataHandler, string symbolName, string connectionName) : base(topicId, dataHandler, symbolName, connectionName) { }
    protected override double GetValue() => CurrentSymbol!.Ask;
}
