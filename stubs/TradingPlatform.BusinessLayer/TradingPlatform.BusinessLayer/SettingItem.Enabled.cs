// Stand-in for the trading platform's API: whether the user may change a setting item (a connected connection's aren't).
namespace TradingPlatform.BusinessLayer
{
    public abstract partial class SettingItem
    {
        public bool Enabled { get; set; } = true;
    }
}
