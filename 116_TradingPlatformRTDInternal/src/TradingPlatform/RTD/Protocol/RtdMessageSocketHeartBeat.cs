using ProtoBuf;

namespace TradingPlatform.RTD.Protocol;

// Sent every 30 seconds so that the add-in sees the platform alive.
[ProtoContract]
public sealed class RtdMessageSocketHeartBeat : RtdMessageBase
{
}
