using System;
using ProtoBuf;

namespace TradingPlatform.RTD.Protocol;

// A message about one topic (one RTD cell) of the add-in.
[ProtoContract]
[ProtoInclude(10, typeof(RtdMessageDataConnect))]
[ProtoInclude(11, typeof(RtdMessageDataDisconnect))]
[ProtoInclude(12, typeof(RtdMessageDataUpdate<double>))]
[ProtoInclude(13, typeof(RtdMessageDataUpdate<DateTime>))]
[ProtoInclude(14, typeof(RtdMessageDataUpdate<string>))]
public abstract class RtdMessageDataBase : RtdMessageBase
{
    [ProtoMember(1)]
    public int TopicId { get; set; }
}
