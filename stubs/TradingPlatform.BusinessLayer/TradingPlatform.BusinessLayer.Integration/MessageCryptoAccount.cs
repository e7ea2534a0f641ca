// Stand-in for the trading platform's API: an account whose funds are held as asset balances (spot trading without margin).
namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class MessageCryptoAccount : MessageAccount
    {
    }
}
