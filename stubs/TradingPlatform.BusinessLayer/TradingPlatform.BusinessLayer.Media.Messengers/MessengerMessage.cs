// Stand-in for the trading platform's API: a message for one of the user's messengers (Telegram, e-mail).
namespace TradingPlatform.BusinessLayer.Media.Messengers
{
    public partial class MessengerMessage
    {
        public string Title { get; set; }
        public string Text { get; set; }
    }
}
