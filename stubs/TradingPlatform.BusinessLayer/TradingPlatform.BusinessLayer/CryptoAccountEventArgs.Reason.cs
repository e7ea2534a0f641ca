// Stand-in for the trading platform's API: why the crypto account's balance event is raised.
namespace TradingPlatform.BusinessLayer
{
    public partial class CryptoAccountEventArgs
    {
        public CryptoAccountEventArgs(CryptoAssetBalances balances, AccountBalanceEventReason reason)
            : this(balances) => this.Reason = reason;

        public AccountBalanceEventReason Reason { get; }
    }
}
