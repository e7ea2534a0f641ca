// Stand-in for the trading platform's API: the user's messengers.
namespace TradingPlatform.BusinessLayer.Media.Messengers
{
    public partial class Messengers
    {
        public Messenger Telegram { get; } = new Messenger();
        public Messenger Email { get; } = new Messenger();
    }
}
