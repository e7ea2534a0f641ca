using ProtoBuf;

namespace TradingPlatform.RTD.Protocol;

// The add-in closes its connection.
[ProtoContract]
public sealed class RtdMessageSocketDisconnect : RtdMessageBase
{
}
