// Stand-in for the trading platform's API: the account to trade a symbol with when the caller names none.
namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        public Account GetDefaultAccount() => this.GetDefaultAccount(null);
    }
}
