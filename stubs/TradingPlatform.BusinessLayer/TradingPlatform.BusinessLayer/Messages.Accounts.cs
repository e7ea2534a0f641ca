// Stand-in for the trading platform's API: the name of the connection's rule that allows or forbids an account's trading.
namespace TradingPlatform.BusinessLayer
{
    public static partial class Messages
    {
        public const string RULE_ALLOW_TRADING = nameof(RULE_ALLOW_TRADING);
    }
}
