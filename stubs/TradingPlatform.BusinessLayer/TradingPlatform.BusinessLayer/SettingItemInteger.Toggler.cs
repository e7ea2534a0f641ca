// Stand-in for the trading platform's API: a number setting that the user can also switch on or off (Enabled).
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemInteger
    {
        public bool UseEnabilityToggler { get; set; }
    }
}
