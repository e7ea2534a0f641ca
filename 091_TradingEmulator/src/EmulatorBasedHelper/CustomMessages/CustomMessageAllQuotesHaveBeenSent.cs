using ProtoBuf;
using TradingPlatform.BusinessLayer.Integration;

namespace EmulatorBasedHelper.CustomMessages
{
    /// <summary>
    /// A replaying emulator has played all its quotes.
    /// </summary>
    [ProtoContract]
    public sealed class CustomMessageAllQuotesHaveBeenSent : CustomMessage
    {
        public const int MessageType = 667;

        public override int Type => MessageType;
    }
}
