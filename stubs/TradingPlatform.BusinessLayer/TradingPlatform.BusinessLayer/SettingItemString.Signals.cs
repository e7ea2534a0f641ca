// Stand-in for the trading platform's API: a text setting read as its text.
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemString
    {
        public static implicit operator string(SettingItemString item) => item?.Value as string;
    }
}
