/*
 * Streams the symbol's previous settlement price. DailyTopic re-reads and resends it on every new
 * day bar.
 */
using System;
using TradingPlatform.RTD.Protocol;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.RTD.Internal;

internal sealed class PrevSettlementTopic : DailyTopic
{
    public PrevSettlementTopic(int topicId, Action<RtdMessageDataBase>? dataHandler, string symbolName, string connectionName) : base(topicId, dataHandler, symbolName, connectionName) { }
    protected override double GetValue() => CurrentSymbol!.PrevSettlement;
}
