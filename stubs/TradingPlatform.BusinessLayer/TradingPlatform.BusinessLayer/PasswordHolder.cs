// Stand-in for the trading platform's API: a password kept by a setting.

namespace TradingPlatform.BusinessLayer
{
    public partial class PasswordHolder
    {
        public PasswordHolder(string password, bool savePassword, string key)
        {
            this.Password = password;
            this.SavePassword = savePassword;
            this.Key = key;
        }

        public string Password { get; set; }
        public bool SavePassword { get; set; }
        public string Key { get; }
    }
}
