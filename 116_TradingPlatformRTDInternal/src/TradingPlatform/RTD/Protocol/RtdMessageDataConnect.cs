using ProtoBuf;

namespace TradingPlatform.RTD.Protocol;

// The add-in asks for a topic: a field of a symbol of a connection (and the book level for level fields).
[ProtoContract]
public sealed class RtdMessageDataConnect : RtdMessageDataBase
{
    [ProtoMember(1)]
    public string SymbolName { get; set; } = string.Empty;

    [ProtoMember(2)]
    public string ConnectionName { get; set; } = string.Empty;

    [ProtoMember(3)]
    public string FieldName { get; set; } = string.Empty;

    [ProtoMember(4)]
    public int Level { get; set; }
}
