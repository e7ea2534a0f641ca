using ProtoBuf;

namespace TradingPlatform.RTD.Protocol;

// The add-in drops a topic.
[ProtoContract]
public sealed class RtdMessageDataDisconnect : RtdMessageDataBase
{
}
