using System;
using ProtoBuf;
using TradingPlatform.BusinessLayer.Integration;

namespace EmulatorBasedHelper.CustomMessages
{
    /// <summary>
    /// A replaying emulator's progress: the time of the last quote that it played.
    /// </summary>
    [ProtoContract]
    public sealed class CustomMessageEmulatorProgress : CustomMessage
    {
        public const int MessageType = 666;

        public override int Type => MessageType;

        [ProtoMember(1)]
        public DateTime LastQuoteTime { get; set; }
    }
}
