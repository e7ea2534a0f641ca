// Stand-in for the trading platform's API: whether a list of settings holds one of this name.
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingsHolder
    {
        public bool ContainsKey(string name) => name != null && this.items.ContainsKey(name);
    }
}
