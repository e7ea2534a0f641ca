using ProtoBuf;
using TradingPlatform.BusinessLayer.Integration;

namespace ConsoleTransportProtocol
{
    /// <summary>
    /// One packet from the backtesting console: a message for the platform (progress, logs, metrics,
    /// the result) and/or the answer to a request.
    /// </summary>
    [ProtoContract]
    public sealed class TransportMessage
    {
        [ProtoMember(1)]
        public CustomMessage StandartMessage { get; set; }

        [ProtoMember(2)]
        public BacktestingResponseBase BacktestingCustormMessage { get; set; }
    }
}
