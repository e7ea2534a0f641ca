// Stand-in for the trading platform's API: why a crypto account's balance event is raised.
namespace TradingPlatform.BusinessLayer
{
    public enum AccountBalanceEventReason
    {
        /// <summary>The balance of an asset that the account didn't hold until now (its first report).</summary>
        Time,

        /// <summary>A new value of a balance that the account holds already.</summary>
        Update,
    }
}
