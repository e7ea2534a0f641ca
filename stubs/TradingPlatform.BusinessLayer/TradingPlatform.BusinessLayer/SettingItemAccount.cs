// Stand-in for the trading platform's API: a setting whose value is an account.
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemAccount : SettingItem
    {
        public SettingItemAccount(string name, Account value)
            : base(name, value)
        {
        }
    }
}
