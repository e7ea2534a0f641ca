using ProtoBuf;

namespace TradingPlatform.RTD.Protocol;

// A topic's new value (or the text of why it has none).
[ProtoContract]
public sealed class RtdMessageDataUpdate<T> : RtdMessageDataBase
{
    [ProtoMember(1)]
    public T Data { get; set; } = default!;
}
