// Stand-in for the trading platform's API: a text setting made with its name alone (no value yet).
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemString
    {
        public SettingItemString(string name) : this(name, null)
        {
        }
    }
}
