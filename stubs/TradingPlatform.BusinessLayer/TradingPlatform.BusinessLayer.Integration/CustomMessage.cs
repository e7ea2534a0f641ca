// Stand-in for the trading platform's API: a vendor's own message, which the platform hands to those who subscribed to its type.
namespace TradingPlatform.BusinessLayer.Integration
{
    public abstract partial class CustomMessage : Message
    {
        /// <summary>The id of the connection whose vendor pushed it (set by the platform).</summary>
        public string ConnectionId { get; set; }

        /// <summary>The message's type number, by which it is subscribed to.</summary>
        public abstract int Type { get; }
    }
}
