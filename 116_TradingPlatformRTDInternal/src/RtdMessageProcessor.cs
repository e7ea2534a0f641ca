/*
 * Queues RTD messages through the buffered processor base and hands each one, as the base
 * processes it, to the handler given at construction. A null handler drops them.
 */
using Mitano.Utilities.BufferedProcessor;
using System;
using TradingPlatform.RTD.Protocol;

namespace TradingPlatform.RTD.Internal;

internal sealed class RtdMessageProcessor : BufferedProcessor<RtdMessageBase>
{
    readonly Action<RtdMessageBase> handler;
    public RtdMessageProcessor(Action<RtdMessageBase> handler) => this.handler = handler;
    protected override void Process(RtdMessageBase subject) => handler?.Invoke(subject);
}
