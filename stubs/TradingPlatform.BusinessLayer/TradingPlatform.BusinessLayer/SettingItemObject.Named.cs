// Stand-in for the trading platform's API: an object setting made with its name alone (no value yet).
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemObject
    {
        public SettingItemObject(string name) : this(name, null)
        {
        }
    }
}
