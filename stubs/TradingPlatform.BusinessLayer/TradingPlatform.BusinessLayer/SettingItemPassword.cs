// Stand-in for the trading platform's API: a password setting; its value is a PasswordHolder.

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemPassword : SettingItem
    {
        public SettingItemPassword(string name, PasswordHolder value) : base(name, value) { }
    }
}
