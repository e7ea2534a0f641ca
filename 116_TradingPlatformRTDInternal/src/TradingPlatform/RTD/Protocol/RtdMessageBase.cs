using ProtoBuf;

namespace TradingPlatform.RTD.Protocol;

// A message between the platform and the Excel RTD add-in; each travels as protobuf after a 4-byte length header.
[ProtoContract]
[ProtoInclude(10, typeof(RtdMessageDataBase))]
[ProtoInclude(11, typeof(RtdMessageSocketHeartBeat))]
[ProtoInclude(12, typeof(RtdMessageSocketDisconnect))]
public abstract class RtdMessageBase
{
}
