// Stand-in for the trading platform's API: a colour setting that the user may also switch off (its value then is the
// empty colour).
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemColor
    {
        public bool AllowDisableColor { get; set; }
    }
}
