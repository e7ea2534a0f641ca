// Stand-in for the trading platform's API: the name an account is shown under.
namespace TradingPlatform.BusinessLayer
{
    public partial class Account
    {
        public string GetCurrentName() => this.Name;
    }
}
