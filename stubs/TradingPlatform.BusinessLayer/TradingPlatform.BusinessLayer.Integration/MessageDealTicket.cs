// Stand-in for the trading platform's API: a notice for the user (e.g. a refused request).
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class MessageDealTicket : Message
    {
        public string Text { get; set; }
        public bool IsRefused { get; set; }

        public static MessageDealTicket CreateRefuseDealTicket(string text) => new MessageDealTicket { Text = text, IsRefused = true };
    }
}
