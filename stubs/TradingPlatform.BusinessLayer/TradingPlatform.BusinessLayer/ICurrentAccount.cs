// Stand-in for the trading platform's API: something that works on one account at a time.
namespace TradingPlatform.BusinessLayer
{
    public partial interface ICurrentAccount
    {
        Account CurrentAccount { get; set; }
    }
}
