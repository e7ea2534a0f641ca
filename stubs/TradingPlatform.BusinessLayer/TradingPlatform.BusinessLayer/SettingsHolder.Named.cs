// Stand-in for the trading platform's API: a setting kept under a name of the holder's choosing.
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingsHolder
    {
        public void Add(string name, SettingItem item) => this.items[name] = item;
    }
}
