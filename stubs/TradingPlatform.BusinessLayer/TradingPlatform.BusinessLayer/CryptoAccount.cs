// Stand-in for the trading platform's API: an account whose funds are asset balances (made from a crypto account message).
namespace TradingPlatform.BusinessLayer
{
    public partial class CryptoAccount : Account
    {
        internal CryptoAccount(Connection connection, string id)
            : base(connection, id)
        {
        }
    }
}
